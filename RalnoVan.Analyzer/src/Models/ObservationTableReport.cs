using System.Collections.Generic;
using PacketModel;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// A container to store observation solutions in a list.
    /// </summary>
    public class ObservationTableReport : ObservationReport
    {
        /// <summary>
        /// Rows are plain strings with the header row included, so skip the first entry when you
        /// want only the data rows.
        /// </summary>
        private IList<string> itsRows;

        /// <summary>
        /// Includes the headers.
        /// </summary>
        public IList<string> ItsRows
        {
            get { return itsRows; }
            set { itsRows = value; }
        }
    }
}
