using System;
using System.Reflection;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// A player view model standing on one section at one position; the members tagging does not
    /// read throw.
    /// </summary>
    public class PlayerOnScene : DispatchProxy
    {
        IPresenterItemSection m_section;
        long m_position;

        public static IVideoPlayerViewModel Create(IPresenterItemSection section, long position)
        {
            IVideoPlayerViewModel player = Create<IVideoPlayerViewModel, PlayerOnScene>();
            var proxy = (PlayerOnScene)(object)player;
            proxy.m_section = section;
            proxy.m_position = position;
            return player;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case "get_CurrentSection": return m_section;
                case "get_VideoPosition":
                case "get_VideoFieldPosition": return m_position;
            }
            throw new NotSupportedException(targetMethod.Name);
        }
    }
}
