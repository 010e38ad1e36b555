/*
 * A remote-presenter channel type that adds no behaviour to the web presenter channel; both
 * internal constructors pass straight through to the base.
 */
using Renmevik.Model.WebPresenter;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.LibraryExtension;

namespace Renmevik.Model.RemotePresenter
{
    public class PIChannel : Renmevik.Model.WebPresenter.PIChannel
    {
        internal PIChannel() : base()
        {
        }

        internal PIChannel(ChannelBasic channelBasic)
            : base(channelBasic)
        {
        }
    }
}
