/*
 * Declares the read-only SelectName string for select-box controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelectBoxControl
{
    interface ISelectBox
    {
        string SelectName { get; }
    }
}
