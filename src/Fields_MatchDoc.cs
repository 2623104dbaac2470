/*
 * Holds one public, writable string, Selection, in a value type.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ra.ce.fin.ap
{
    public struct Fields_MatchDoc
    {
        /// <summary>
        /// Defaults to null, and copying the struct copies this reference.
        /// </summary>
        public string Selection;
    }
}
