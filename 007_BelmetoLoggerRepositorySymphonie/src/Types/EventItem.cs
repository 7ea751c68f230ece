/*
 * Holds one logged event: its time stamp, class, code and up to three optional integer parameters,
 * tied to a package by both an ID and an object reference. CompareTo orders events by time stamp
 * alone, so sorting a list of events puts them in chronological order. GetTabularHeader builds the
 * header line for tabular event export from five resource strings.
 */
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class EventItem : IComparable<EventItem>
    {
        private int _PackageID;
        private short _ParentOrder;
        private DateTime _TimeStamp;
        private EventClass _Class;
        private short _Code;
        /// <summary>
        /// The parameters are nullable, so an event can carry fewer than three, and a null stays
        /// distinct from zero.
        /// </summary>
        private int? _Param1;
        private int? _Param2;
        private int? _Param3;
        private Package _Package;

        public EventItem() { }

        /// <summary>
        /// Kept alongside Package with nothing here syncing the two; setting one leaves the other
        /// unchanged.
        /// </summary>
        public int PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        public short ParentOrder
        {
            get { return _ParentOrder; }
            set { _ParentOrder = value; }
        }

        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
            set { _TimeStamp = value; }
        }

        public EventClass Class
        {
            get { return _Class; }
            set { _Class = value; }
        }

        public short Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public int? Param1
        {
            get { return _Param1; }
            set { _Param1 = value; }
        }

        public int? Param2
        {
            get { return _Param2; }
            set { _Param2 = value; }
        }

        public int? Param3
        {
            get { return _Param3; }
            set { _Param3 = value; }
        }

        public Package Package
        {
            get { return _Package; }
            set { _Package = value; }
        }

        /// <summary>
        /// The same resource string is placed before the first name and between every pair, so each
        /// of the five names is preceded by it and the string appears five times in the result.
        /// </summary>
        public static string GetTabularHeader(ExportMode exportMode)
        {
            var list = new List<string>
            {
                ResourceStrings.GetString(-256259542),
                ResourceStrings.GetString(-256259554),
                ResourceStrings.GetString(-256259569),
                ResourceStrings.GetString(-256259581),
                ResourceStrings.GetString(-256261459)
            };
            return ResourceStrings.GetString(-256261333) + string.Join(ResourceStrings.GetString(-256261333), list.ToArray());
        }

        /// <summary>
        /// Compares only TimeStamp. Events with the same time compare equal whatever their class or
        /// code, so this method does not fix their relative order after a sort. A null argument
        /// throws NullReferenceException when its TimeStamp is read.
        /// </summary>
        public int CompareTo(EventItem ei)
        {
            return TimeStamp.CompareTo(ei.TimeStamp);
        }
    }
}
