/*
 * Returns the outcome of a time table selection: the chosen time tables and the dialog result
 * flag.
 */
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class SelectTimeTablesResponseModel
    {
        public List<DrareDorTimeTableModel> SelectedTimeTables { get; set; }
        public bool DialogResult { get; set; }
    }
}
