/*
 * Holds a start and end DateTime and tests whether a given moment falls between them.
 */
using System;

namespace PelriBex.Navitir.Types
{
    public class QueryTime
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        public QueryTime(DateTime startDateTime, DateTime endDateTime)
        {
            this.StartDateTime = startDateTime;
            this.EndDateTime = endDateTime;
        }

        public bool InRange(DateTime dateTime)
        {
            // Both ends are inclusive; if StartDateTime is later than EndDateTime, no value is in
            // range.
            if ((dateTime >= this.StartDateTime) && (dateTime <= this.EndDateTime))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
