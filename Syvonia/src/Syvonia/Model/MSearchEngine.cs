/*
 * Holds one search engine record as four plain fields. Each field is exposed through a matching
 * get/set property whose name ends in 1, and each property reads or writes its field directly.
 */
using System.Data.SqlServerCe;

namespace Syvonia.Model
{
    public class MSearchEngine
    {
        /// <summary>
        /// Until a caller sets them, the numeric fields are 0 and the strings are null; the setters
        /// accept any value unchecked.
        /// </summary>
        private int SEID;
        private string SEName;
        private int SETypeID;
        private string SEUrl;

        public int SEID1
        {
            get { return SEID; }
            set { SEID = value; }
        }

        public string SEName1
        {
            get { return SEName; }
            set { SEName = value; }
        }

        public int SETypeID1
        {
            get { return SETypeID; }
            set { SETypeID = value; }
        }

        public string SEUrl1
        {
            get { return SEUrl; }
            set { SEUrl = value; }
        }

    }
}
