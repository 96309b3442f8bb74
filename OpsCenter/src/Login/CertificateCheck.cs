/*
 * Mutable holder pairing two warning flags with a SystemModel; no logic here reads or changes
 * them.
 */
namespace Dranetia.Phoenix.UI.Login
{
    using Dranetia.Phoenix.Common.Model;

    internal class CertificateCheck
    {
        /// <summary>
        /// Only ShouldWarn is set; HasWarned starts false and SystemModel null until assigned.
        /// </summary>
        public CertificateCheck(bool shouldWarn)
        {
            ShouldWarn = shouldWarn;
        }

        public bool ShouldWarn { get; set; }

        public bool HasWarned { get; set; }

        public SystemModel SystemModel { get; set; }
    }
}
