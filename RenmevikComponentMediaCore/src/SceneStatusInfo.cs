/*
 * Pairs a scene with a status value and offers static helpers that add, remove and look up such
 * pairs in the StatusInfoList of the scene's parent match. Each helper returns false when the
 * scene, its match or the list is missing. Entries that are not SceneStatusInfo are skipped. A
 * pair matches when it refers to the same scene object with an equal status.
 */
using System.Collections.ObjectModel;
using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.MediaCore
{
    public class SceneStatusInfo : BindableObject, IPresenterItemStatusInfo
    {
        public SceneStatusInfo(IPresenterItemScene scene, PresenterItemStatusInfoEnum status)
        {
            m_scene = scene;
            m_status = status;
        }

        public PresenterItemStatusInfoEnum StatusInfo
        {
            get { return m_status; }
        }

        public IPresenterItemScene Scene
        {
            get { return m_scene; }
        }

        private IPresenterItemScene m_scene;
        private PresenterItemStatusInfoEnum m_status;

        // helper global functions
        //------------------------

        public static bool AddStatusInfoToMatch(IPresenterItemScene scene, PresenterItemStatusInfoEnum status)
        {
            // False here means nothing was added, because there was no list to add to.
            if (scene == null ||
                scene.ParentMatch == null ||
                scene.ParentMatch.StatusInfoList == null)
                return false;

            SceneStatusInfo info = new SceneStatusInfo(scene, status);
            // There is no duplicate check, so calling this twice for the same scene and status
            // stores two entries.
            scene.ParentMatch.StatusInfoList.Add(info);

            return true;
        }

        public static bool RemoveStatusInfoFromMatch(IPresenterItemScene scene, PresenterItemStatusInfoEnum status)
        {
            if (scene == null ||
                scene.ParentMatch == null ||
                scene.ParentMatch.StatusInfoList == null)
                return false;

            ObservableCollection<IPresenterItemStatusInfo> infoList = scene.ParentMatch.StatusInfoList;

            // The loop returns right after RemoveAt, so the shifted indices are never read.
            for (int statusIndex = 0; statusIndex < infoList.Count; statusIndex++)
            {
                SceneStatusInfo info = infoList[statusIndex] as SceneStatusInfo;
                if (info != null)
                {
                    // Only the first matching entry is removed. With two entries for scene A and
                    // status X, one removal leaves HasMatchStatusInfo still true for that pair.
                    if (info.Scene == scene && info.StatusInfo == status)
                    {
                        infoList.RemoveAt(statusIndex);
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool HasMatchStatusInfo(IPresenterItemScene scene, PresenterItemStatusInfoEnum status)
        {
            if (scene == null ||
                scene.ParentMatch == null ||
                scene.ParentMatch.StatusInfoList == null)
                return false;

            ObservableCollection<IPresenterItemStatusInfo> infoList = scene.ParentMatch.StatusInfoList;

            for (int statusIndex = 0; statusIndex < infoList.Count; statusIndex++)
            {
                SceneStatusInfo info = infoList[statusIndex] as SceneStatusInfo;
                if (info != null)
                {
                    if (info.Scene == scene && info.StatusInfo == status)
                        return true;
                }
            }

            return false;
        }
    }
}
