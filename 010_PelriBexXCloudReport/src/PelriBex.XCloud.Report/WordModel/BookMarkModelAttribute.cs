/*
 * Attribute that holds one description string, set by the constructor and readable or replaceable
 * later through Discretion.
 */
using System;

namespace PelriBex.XCloud.Report.WordModel
{
    /// <summary>
    /// word对应的实体注释
    /// </summary>
    public class BookMarkModelAttribute : Attribute
    {
        private string discretion;
        /// <summary>
        /// 实体描述
        /// </summary>
        public string Discretion
        {
            get { return discretion; }
            set { discretion = value; }
        }

        public BookMarkModelAttribute(string discretion)
        {
            this.discretion = discretion;
        }
    }
}
