/*
 * Attribute that attaches one name string, set by the constructor and later readable or writable
 * through Discretion.
 */
namespace PelriBex.XCloud.Report.Model
{
    using System;

    public class BookMarkAttribute : Attribute
    {
        private string discretion;

        public string Discretion
        {
            get { return discretion; }
            set { this.discretion = value; }
        }

        public BookMarkAttribute(string discretion)
        {
            this.discretion = discretion;
        }
    }
}
