/*
 * Looks for an XPS help file in a folder relative to the executing assembly and exposes its fixed
 * document sequence for binding. LoadXpsDocument leaves Document null when the file is missing, so
 * callers can check HelpFileExists to tell the two cases apart.
 */
using System.IO;
using System.Reflection;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public class HelpWindowViewModel : CommonViewModelBase
    {
        #region Fields

        /// <summary>
        /// Resolved against the assembly's directory, not the current working directory.
        /// </summary>
        private const string HelpFile = @"Resources\Help\VxToolbox.en-US.xps";

        private IDocumentPaginatorSource _document;

        #endregion

        #region Constructor
        public HelpWindowViewModel()
            : base()
        { }

        #endregion

        #region Properties

        private string AssemblyPath
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        public IDocumentPaginatorSource Document
        {
            get { return _document; }
            // The private setter means only LoadXpsDocument assigns the document, through Set.
            private set { Set(ref _document, value); }
        }

        public bool HelpFileExists
        {
            get { return File.Exists(Path.Combine(AssemblyPath, HelpFile)); }
        }

        #endregion

        #region Methods

        public void LoadXpsDocument()
        {
            if (HelpFileExists)
            {
                var xpsDocument = new XpsDocument(Path.Combine(AssemblyPath, HelpFile), FileAccess.Read);
                Document = xpsDocument.GetFixedDocumentSequence();
            }
        }
        #endregion
    }
}
