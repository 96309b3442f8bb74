namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// A window that a view model's command closes when its work is done (passed as the command parameter).
    /// </summary>
    public interface ICloseable
    {
        void Close();

        bool? DialogResult { get; set; }
    }
}
