/*
 * Groups elements under one styled preference category with a header and footer. The element list
 * and the category's children are kept in step: Add creates the element and appends its one or two
 * preferences, and removal detaches them and destroys the element. Insert cuts off the tail, adds
 * the new element and re-adds the tail, so every element after the insertion point is destroyed
 * and created again.
 */
using System;
using System.Collections.Generic;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class Section : ElementBase
    {
        int m_count = 0;
        StyledPreferenceCategory m_category;
        List<ElementBase> m_elements = new List<ElementBase>();

        public Section(Android.Content.Context context, string header, string footer, Android.Graphics.Color backgroundColor) :base(backgroundColor)
        {
            m_category = new StyledPreferenceCategory(context);
            m_category.Title = header;
            m_category.Summary = footer;
            m_category.BackgroundColor = backgroundColor;
            m_preference = m_category;
            m_preference.IconSpaceReserved = false;
        }

        public int Count
        {
            get { return m_elements.Count; }
        }

        public List<ElementBase> Elements
        {
            get { return m_elements; }
        }

        /// <summary>
        /// Sums the preference counts of earlier elements; with counts 1, 2, 1, element index 2
        /// maps to preference index 3.
        /// </summary>
        private int GetPreferenceIndex(int elementIndex)
        {
            int preferenceCount = 0;
            for (int i = 0; i < elementIndex; i++)
            {
                preferenceCount += m_elements[i].PreferenceCount;
            }
            return preferenceCount;
        }

        public bool Contains(ElementBase element)
        {
            return m_elements.Contains(element);
        }

        public void Add(ElementBase element)
        {
            // Create runs before Preference is read, because StyledStringElement builds its
            // preference only there.
            element.Create();
            
            m_elements.Add(element);
            m_category.AddPreference(element.Preference);
            if (element.Preference2 != null)
            {
                m_category.AddPreference(element.Preference2);
            }
        }

        public void Insert(int index, ElementBase newElement)
        {
            // Example: with [A, B, C], Insert(1, N) cuts [B, C], adds N, then re-adds B and C to
            // give [A, N, B, C]; B and C run Destroy and Create again and get new ids. An index
            // equal to Count cuts nothing; a larger one makes GetRange throw.
            int removalCount = m_elements.Count - index;
            List<ElementBase> edelements = m_elements.GetRange(index, removalCount);
            RemoveRange(index, removalCount);
            Add(newElement);
            foreach (ElementBase e in edelements)
            {
                Add(e);
            }
        }

        public void Remove(ElementBase element)
        {
            // An element not in the section still has its preferences removed and Destroy called;
            // List.Remove then returns false.
            m_category.RemovePreference(element.Preference);
            if (element.Preference2 != null)
            {
                m_category.RemovePreference(element.Preference2);
            }

            element.Destroy();
            m_elements.Remove(element);
        }

        public void RemoveRange(int startIndex, int count)
        {
            // A negative count passes this check; the loop then does nothing and List.RemoveRange
            // throws.
            if (startIndex < 0 || startIndex + count > m_elements.Count)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            int startIndexPref = GetPreferenceIndex(startIndex);
            int endIndexPref = GetPreferenceIndex(startIndex + count);

            for (int i = startIndex; i < startIndex + count; i++)
            {
                ElementBase element = m_elements[i];
                m_category.RemovePreference(element.Preference);
                if (element.Preference2 != null)
                {
                    m_category.RemovePreference(element.Preference2);
                }
                element.Destroy();
            }

            m_elements.RemoveRange(startIndex, count);
        }
    }
}
