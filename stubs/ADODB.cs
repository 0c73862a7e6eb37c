// Stand-in for the COM library ADODB (Microsoft ActiveX Data Objects), which does not exist
// outside Windows. It holds only what OleDBError.cs calls: a Connection's Errors collection and
// each Error's Description. Nothing in the client opens a Connection, so the collection is empty.
using System.Collections.Generic;

namespace ADODB
{
    public class Connection
    {
        private readonly Errors m_Errors = new Errors();

        public Errors Errors
        {
            get { return m_Errors; }
        }
    }

    public class Errors
    {
        private readonly List<Error> m_Items = new List<Error>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public Error Item(object index)
        {
            return m_Items[System.Convert.ToInt32(index)];
        }
    }

    public class Error
    {
        public string Description { get; set; }
    }
}
