using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>One paragraph of a result dialog: header, icon, text or bullets, and nested results.</summary>
    public class ResultFormatSetting : SeObservableObject
    {
        private string _headerText;
        private string _headerTextEmphasis;
        private System.Windows.Media.ImageSource _headerIcon;
        private double _headerIconSize;
        private bool _isBulletText;
        private IList<string> _bulletedText;
        private string _footerMessage;
        private List<ResultFormatSetting> _subResults;

        public virtual string HeaderText
        {
            get => _headerText;
            set => Set(ref _headerText, value);
        }

        public virtual string HeaderTextEmphasis
        {
            get => _headerTextEmphasis;
            set => Set(ref _headerTextEmphasis, value);
        }

        public virtual System.Windows.Media.ImageSource HeaderIcon
        {
            get => _headerIcon;
            set => Set(ref _headerIcon, value);
        }

        public virtual double HeaderIconSize
        {
            get => _headerIconSize;
            set => Set(ref _headerIconSize, value);
        }

        public virtual bool IsBulletText
        {
            get => _isBulletText;
            set => Set(ref _isBulletText, value);
        }

        public virtual IList<string> BulletedText
        {
            get => _bulletedText;
            set => Set(ref _bulletedText, value);
        }

        public virtual string FooterMessage
        {
            get => _footerMessage;
            set => Set(ref _footerMessage, value);
        }

        public virtual List<ResultFormatSetting> SubResults
        {
            get => _subResults;
            set => Set(ref _subResults, value);
        }
    }
}
