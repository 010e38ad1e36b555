/*
 * Holds the three control interfaces that views bind to: one for scene drawing, one for live
 * preview and one for record transport. It notifies bound listeners through RaisePropertyChanged
 * when one of them is replaced.
 */
using Renmevik.Common;
using System.ComponentModel;

namespace Renmevik.Component.Media
{
    public class ControlInterfaceDispatcher : BindableObject, IControlInterfaceDispatcher
    {

        private IControlInterface m_sceneDrawingControl;

        public ControlInterfaceDispatcher()
        {
        }

        public IControlInterface SceneDrawingControl
        {
            get { return m_sceneDrawingControl; }
            set
            {
                // With interface operands, == is a reference comparison, so assigning the same
                // instance raises no notification, while replacing a set reference with null does
                // raise one.
                if (m_sceneDrawingControl == value)
                    return;
                m_sceneDrawingControl = value;
                RaisePropertyChanged("SceneDrawingControl");
            }
        }

        private IControlInterface m_livePreviewControl;
        public IControlInterface LivePreviewControl
        {
            get { return m_livePreviewControl; }
            set
            {
                if (m_livePreviewControl == value)
                    return;

                m_livePreviewControl = value;
                RaisePropertyChanged("LivePreviewControl");
            }
        }

        private IControlInterface m_recordTransportControl;
        public IControlInterface RecordTransportControl
        {
            get { return m_recordTransportControl; }
            set
            {
                if (m_recordTransportControl == value)
                    return;

                m_recordTransportControl = value;
                RaisePropertyChanged("RecordTransportControl");
            }
        }

    }
}
