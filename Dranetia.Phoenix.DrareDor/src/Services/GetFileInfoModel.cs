/*
 * Carries whether a file is present and, if so, its name.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public class GetFileInfoModel
    {
        public bool HasFile { get; set; }
        public string FileName { get; set; }

        public GetFileInfoModel()
        {

        }
    }
}
