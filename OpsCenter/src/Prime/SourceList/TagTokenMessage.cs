/*
 * Messenger payload carrying a tag list and a FilterList flag, both set in the constructor and
 * both settable afterwards.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    class TagTokenMessage : MessageBase
    {
        public IList<string> Tags { get; set; }
        public bool FilterList { get; set; }

        public TagTokenMessage(IList<string> tags, bool bFilter)
        {
            Tags = tags;
            FilterList = bFilter;
        }
    }
}
