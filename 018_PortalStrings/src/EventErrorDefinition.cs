/*
 * Holds one event error record: an optional event class, event code and error code plus a
 * definition text, each a plain get/set property over its own private field with no validation or
 * conversion.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;


namespace PortalStrings
{
    public class EventErrorDefinition
    {
        private Nullable<EventParser.EventClass> _class;
        private Nullable<Int32> _code;
        private Nullable<Int32> _errorCode;
        private string _definition;

        /// <summary>
        /// Left empty, so Definition also starts null; being public and parameterless, it lets
        /// XmlSerializer create instances.
        /// </summary>
        public EventErrorDefinition()
        {
        }

        /// <summary>
        /// EventClass, EventCode and ErrorCode stay null until set; callers must allow for a missing value.
        /// </summary>
        public Nullable<EventParser.EventClass> EventClass
        {
            get { return _class; }
            set { _class = value; }
        }
        public Nullable<Int32> EventCode
        {
            get { return _code; }
            set { _code = value; }
        }
        public Nullable<Int32> ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        public string Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }
    }
}
