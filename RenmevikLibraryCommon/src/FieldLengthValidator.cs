/*
 * Checks string lengths on the entities of a document model as a visitor. Each Visit method
 * inspects one entity and, at the first limit it exceeds, records flags in ErrorStatus together
 * with the entity and its reference id. Every checking Visit method returns at once when
 * ErrorStatus is not NoError, so a traversal reports only the first faulty entity. Reset clears
 * the result before the same instance is reused. URI and thumbnail limits apply only when the
 * constructor's checkUriLength is true, while name, description, keyword and label limits always
 * apply.
 */
using System;
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    public class FieldLengthValidator : ILocalVisitor
    {
        /// <summary>
        /// Set once by the constructor, this gates every 256-character URI and thumbnail check.
        /// </summary>
        private bool m_checkUriLength;

        [Flags]
        public enum ValidationErrorEnum
        {
            /// <summary>
            /// Each value is a single bit, so flags can combine. For example, KeywordSingleTooLong
            /// | KeywordOverallTooLong gives 0x3.
            /// </summary>
            NoError = 0x0,
            KeywordOverallTooLong = 0x1,
            KeywordSingleTooLong = 0x2,
            UriTooLong = 0x4,
            NameOrDescTooLong = 0x8
        }

        public ValidationErrorEnum ErrorStatus { get; private set; }
        /// <summary>
        /// Result parameter. If faulty entity is an annotation, it's own ReferenceID, if faulty entity is Document, 
        /// Media or Drawing this is zero.
        /// </summary>
        public int FaultEntityRefId { get; private set; }
        /// <summary>
        /// If ErrorStatus is something different than NoError, this parameter carries a reference to the faulty entity.
        /// </summary>
        public object FaultEntityReference { get; private set; }

        public FieldLengthValidator(bool checkUriLength = false)
        {
            m_checkUriLength = checkUriLength;
            // Starting from Reset gives NoError, reference id 0 and no faulty entity.
            this.Reset();
        }

        public void Reset()
        {
            ErrorStatus = FieldLengthValidator.ValidationErrorEnum.NoError;
            FaultEntityRefId = 0;
            FaultEntityReference = null;
        }

        #region ILocalVisitor implementation
        public void VisitAudioComment(AudioComment comment)
        {
            // Stops at the first recorded error, so a later entity never overwrites the one
            // already reported.
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // The name or description limit is 128 characters. The URI check runs only if this
            // passes, so a comment gets at most one flag.
            if (!String.IsNullOrEmpty(comment.NameOrDescription) && comment.NameOrDescription.Length > 128)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                FaultEntityRefId = comment.ReferenceId;
                FaultEntityReference = comment;
            }
            else if (m_checkUriLength && comment.AudioURL != null && comment.AudioURL.AbsoluteUri.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                FaultEntityRefId = comment.ReferenceId;
                FaultEntityReference = comment;
            }
        }

        public void VisitDocument(Document document)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // Limits are 128 characters for the name and 16384 for the description. Either failing
            // sets the same flag.
            if ((document.Name != null && document.Name.Length > 128) ||
                (document.CommentDescription != null && document.CommentDescription.Length > 16384))
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                // Document itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = document;
            }
            else if (!ValidateKeywordList(document.Keywords))
            {
                // Document itself does not have a reference id
                FaultEntityRefId = 0;
                // ErrorStatus is not set here because ValidateKeywordList already added the
                // keyword flag before returning false.
                FaultEntityReference = document;
            }
            else if (m_checkUriLength && document.Thumbnail != null && document.Thumbnail.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                // Document itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = document;
            }
        }

        public void VisitDrawing(Drawing drawing)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // A drawing has only a URI check, measured on the absolute form of ImageUri. With
            // checkUriLength false, a drawing always passes.
            if (m_checkUriLength && drawing.ImageUri != null && drawing.ImageUri.AbsoluteUri.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                // Drawing itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = drawing;
            }
        }

        public void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
        }

        public void VisitMedia(Media media)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // Media allows 256 characters for the original file name, twice the 128 used for names
            // elsewhere.
            if (media.OriginalFilename != null && media.OriginalFilename.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                // Media itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = media;
            }
            else if (!ValidateKeywordList(media.Keywords))
            {
                // Media itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = media;
            }
            else if (m_checkUriLength &&
                ((media.Thumbnail != null && media.Thumbnail.Length > 256) ||
                 (media.PreviewPDURL != null && media.PreviewPDURL.Length > 256) ||
                (media.LocalURL != null && media.LocalURL.Length > 256)))
            {
                // Any one of the thumbnail, preview or local URL being over 256 characters sets
                // the single UriTooLong flag. Which one failed is not recorded.
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                // Media itself does not have a reference id
                FaultEntityRefId = 0;
                FaultEntityReference = media;
            }
        }

        public void VisitScene(Scene scene)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // Device tracks are checked only after name, description and keywords pass, so a scene
            // reports at most one kind of fault.
            if ((scene.Name != null && scene.Name.Length > 128) ||
                (scene.Description != null && scene.Description.Length > 16384))
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                FaultEntityRefId = scene.ReferenceId;
                FaultEntityReference = scene;
            }
            else if (!ValidateKeywordList(scene.Keywords))
            {
                // The keyword flag was already set inside ValidateKeywordList, so only the scene
                // and its reference id are recorded here.
                FaultEntityRefId = scene.ReferenceId;
                FaultEntityReference = scene;
            }
            else
            {
                // do some additional checks for deviceTracks (synctags)
                ProcessDeviceTracks (scene.DeviceTracks);
            }
        }

        public void VisitSegment(Segment segment)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // Segments also limit Color to 128 characters, under the same NameOrDescTooLong flag
            // as the name and description.
            if ((segment.Name != null && segment.Name.Length > 128) ||
                (segment.CommentDescription != null && segment.CommentDescription.Length > 16384) ||
                (segment.Color != null && segment.Color.Length > 128))
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                FaultEntityRefId = segment.ReferenceId;
                FaultEntityReference = segment;
            }
            else if (!ValidateKeywordList(segment.Keywords))
            {
                // As with scenes, ValidateKeywordList has already set the keyword flag.
                FaultEntityRefId = segment.ReferenceId;
                FaultEntityReference = segment;
            }
            else if (m_checkUriLength && segment.Thumbnail != null && segment.Thumbnail.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                FaultEntityRefId = segment.ReferenceId;
                FaultEntityReference = segment;
            }
        }

        public void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            if (ErrorStatus != ValidationErrorEnum.NoError)
                return;

            // FaultEntityRefId stays 0 because the property object itself is reported.
            if (m_checkUriLength && dtp.Thumbnail != null && dtp.Thumbnail.Length > 256)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.UriTooLong;
                FaultEntityRefId = 0;
                FaultEntityReference = dtp;
            }
        }

        public void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }

        private bool ValidateKeywordList(KeywordList kwl)
        {
            // a keyword list can be null
            if (kwl == null)
                return true;

            // Whatever its name says, this flag stays true while the list passes and becomes false
            // once any keyword or the overall length fails.
            bool singleKeywordIsTooLong = true;
            foreach (var kw in kwl)
            {
                // After the first too-long string, the remaining keywords are skipped: the outer
                // loop keeps running but does nothing.
                if (!singleKeywordIsTooLong)
                    continue; // only to break from a foreach "loop" is not possible.

                // Each keyword is itself enumerated as strings, each limited to 128 characters.
                // The break ends only this keyword's inner loop.
                foreach (var s in kw)
                {
                    if (s.Length > 128)
                    {
                        ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.KeywordSingleTooLong;
                        singleKeywordIsTooLong = false;
                        break;
                    }
                }
            }
            // The overall check runs even when a single keyword already failed, so both keyword
            // flags can be set together.
            if (kwl.EvalLengthOfDBMappingString() > 4000)
            {
                ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.KeywordOverallTooLong;
                singleKeywordIsTooLong = false; //we use this to determine, if the list is valid in general or not
            }

            // A null list has already returned true. For example, a list holding one 130-character
            // string gives KeywordSingleTooLong and returns false.
            return singleKeywordIsTooLong;
        }

        private bool ProcessDeviceTracks(DeviceTrackList dtl)
        {
            // is there anything to verify the synctags?
            if (dtl == null || dtl.Count == 0)
                return true;

            // Labels are limited to 64 characters, and the first long one ends the check.
            for (int i = 0; i < dtl.Count; ++i)
            {
                if (dtl[i].Label != null && dtl[i].Label.Length > 64)
                {
                    ErrorStatus |= FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong;
                    FaultEntityRefId = 0;
                    // The whole track list, not the single track, is recorded as the faulty
                    // entity, with reference id 0.
                    FaultEntityReference = dtl;
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
