using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Library.Common;

namespace Renmevik.Library.Common
{
    /// <summary>
    /// Offers a set of services used to convert, compare or load NavigationContexts
    /// </summary>
    public static class NavigationContextLoader
    {
        /// <summary>
        /// Finds the first most compatible navigationTreeDefinition (or the most prefered one?) for a specified navigationContext.
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <param name="preferredNavigationTreeIndex"></param>
        /// <param name="navigationTreeDefinitionList"></param>
        /// <returns></returns>
        public static NavigationTreeDefinition FindFirstMostCompatibleNavigationTreeDefinition(NavigationContext navigationContext, short? preferredNavigationTreeIndex, NavigationTreeDefinitionList navigationTreeDefinitionList)
        {
            // Returns null when there is no navigation or no tree to choose from.
            if ((navigationContext != null) && navigationContext.HasNavigation && (navigationTreeDefinitionList != null) && (navigationTreeDefinitionList.Count > 0))
            {
                // First most compatible = largest intersecting path
                List<NavigationTreeDefinition> selectedNavigationTreeDefinitions = new List<NavigationTreeDefinition>(navigationTreeDefinitionList);

                // Look at which element is still present after removing all incompatible NavigationTreeDefinition
                int checkedLevel = 0;
                // Narrows the candidates level by level and keeps the last non-empty set, so the
                // result shares the longest possible prefix with the saved path.
                for (int navigationLevel = 0; navigationLevel < navigationContext.NavigationPath.NavigationLevel; ++navigationLevel)
                {
                    var tempNavigationTreeDefinitionList = RemoveIncompatibleNavigationTreeDefinition(selectedNavigationTreeDefinitions, navigationContext.NavigationPath[navigationLevel].NavigationHeader, navigationLevel);
                    // At level 0 an empty result is kept, so if no tree fits the first level the
                    // method returns null.
                    if ((navigationLevel == 0) || (tempNavigationTreeDefinitionList.Count > 0))
                    {
                        selectedNavigationTreeDefinitions = tempNavigationTreeDefinitionList;
                    }

                    if (tempNavigationTreeDefinitionList.Count == 0)
                    {
                        // No more tracks are compatible
                        break;
                    }

                    ++checkedLevel;
                }

                // The current header is tested only when every path level matched, since it sits
                // one level below the path.
                if (checkedLevel == navigationContext.NavigationPath.NavigationLevel)
                {
                    if (!navigationContext.NavigationHeader.KeywordHeader.IsEmpty)
                    {
                        var tempNavigationTreeDefinitionList =
                            RemoveIncompatibleNavigationTreeDefinition(selectedNavigationTreeDefinitions,
                                                                       navigationContext.NavigationHeader,
                                                                       navigationContext.NavigationPath.NavigationLevel);
                        // A header that no candidate supports is ignored rather than emptying the
                        // selection.
                        if (tempNavigationTreeDefinitionList.Count > 0)
                        {
                            selectedNavigationTreeDefinitions = tempNavigationTreeDefinitionList;
                        }
                    }
                }

                if (selectedNavigationTreeDefinitions.Count == 0)
                {
                    return null;
                }

                if (selectedNavigationTreeDefinitions.Count == 1)
                {
                    return selectedNavigationTreeDefinitions[0];
                }

                // The preferred index refers to the full list, not the filtered one, so trees are
                // matched by reference; an out-of-range index falls back to the first candidate.
                if (preferredNavigationTreeIndex.HasValue && (preferredNavigationTreeIndex.GetValueOrDefault() < navigationTreeDefinitionList.Count))
                {
                    // The preferred should be retrieved
                    for (int i = 0; i < selectedNavigationTreeDefinitions.Count; ++i)
                    {
                        if (ReferenceEquals(selectedNavigationTreeDefinitions[i], navigationTreeDefinitionList[preferredNavigationTreeIndex.Value]))
                        {
                            return selectedNavigationTreeDefinitions[i];
                        }
                    }
                }

                // The first one will be retrieved by default
                return selectedNavigationTreeDefinitions[0];
            }

            return null;
        }

        /// <summary>
        /// Removes all the NavigationTreeDefinitions that dont correspond to a list of NavigationHeaders
        /// </summary>
        /// <param name="navigationTreeDefinitionList">List in input</param>
        /// <param name="navigationHeader">NavigationHeader used to restricted the list</param>
        /// <param name="navigationLevel">Level in the NavigationHierarchy on which the navigationHeader is showing</param>
        /// <returns>Filtered List of NavigationTreeDefinition that correspond to the filters</returns>
        private static List<NavigationTreeDefinition> RemoveIncompatibleNavigationTreeDefinition(List<NavigationTreeDefinition> navigationTreeDefinitionList, NavigationHeader navigationHeader, int navigationLevel)
        {
            if (navigationTreeDefinitionList != null)
            {
                List<NavigationTreeDefinition> resultList = new List<NavigationTreeDefinition>(navigationTreeDefinitionList);
                // Iterates backwards so RemoveAt does not shift the entries still to be checked.
                for (int i = resultList.Count - 1; i >= 0; --i)
                {
                    if (!IsCompatibleNavigationTreeDefinition(resultList[i], navigationHeader, navigationLevel))
                    {
                        // Remove the track
                        resultList.RemoveAt(i);
                    }
                }

                return resultList;
            }

            return new List<NavigationTreeDefinition>();
        }

        /// <summary>
        /// Gets if navigationTreeDefinition corresponds to the NavigationHeader on a specified navigation level.
        /// </summary>
        /// <param name="navigationTreeDefinition">NavigationTreeDefinition</param>
        /// <param name="navigationHeader">NavigationHeader being compared to the NavigationTreeDefinition</param>
        /// <param name="navigationLevel">Level at which the navigation is occuring.</param>
        /// <returns>True, if the NavigationTreeDefinition and the NavigationHeader correspond at navigationLevel; otherwise false</returns>
        private static bool IsCompatibleNavigationTreeDefinition(NavigationTreeDefinition navigationTreeDefinition, NavigationHeader navigationHeader, int navigationLevel)
        {
            // A tree matches only when it has at least navigationLevel + 1 levels and that level
            // fits the header.
            return
                (navigationHeader != null) &&
                (navigationTreeDefinition != null) &&
                (navigationTreeDefinition.Levels != null) &&
                (navigationTreeDefinition.Levels.Count > navigationLevel) &&
                NavigationHeaderCorrespondsToNavigationTreeDefinitionItem(navigationHeader, navigationTreeDefinition.Levels[navigationLevel]);
        }

        /// <summary>
        /// Get if navigationTreeDefinitionItem correspond to the NavigationHeader
        /// </summary>
        /// <param name="navigationHeader">NavigationHeader</param>
        /// <param name="navigationTreeDefinitionItem">NavigationTreeDefinitionItem</param>
        /// <returns>True if it correspond all attributes defined in navigationHeader; otherwise false</returns>
        private static bool NavigationHeaderCorrespondsToNavigationTreeDefinitionItem(NavigationHeader navigationHeader, NavigationTreeDefinitionItem navigationTreeDefinitionItem)
        {
            return
                (navigationHeader != null) &&
                (navigationTreeDefinitionItem != null) &&
                (navigationHeader.NavigationSource == NavigationHeader.CreateNavigationSource(navigationTreeDefinitionItem.SearchSource)) &&
                (navigationTreeDefinitionItem.Level != null) &&
                (navigationHeader.KeywordHeader.CompareTo(navigationTreeDefinitionItem.Level) == 0);
        }

        /// <summary>
        /// Builds the first compatible navigation context corresponding to the navigationContextToLoad that can be Processed (first Common parents)
        /// </summary>
        /// <param name="navigationTreeDefinition"></param>
        /// <param name="navigationContextToLoad"></param>
        /// <returns>First compatible NavigationContext</returns>
        public static NavigationContext BuildCompatibleNavigationContext(NavigationTreeDefinition navigationTreeDefinition, NavigationContext navigationContextToLoad)
        {
            // Copies the saved path up to the first level the tree cannot show, then builds a
            // header for the next level.
            NavigationContext navigationContext = new NavigationContext();
            if (navigationContextToLoad != null)
            {
                int navigationLevel = 0;
                for (int i = 0; i < navigationContextToLoad.NavigationPath.NavigationLevel; ++i)
                {
                    if (!IsCompatibleNavigationTreeDefinition(navigationTreeDefinition, navigationContextToLoad.NavigationPath[i].NavigationHeader, i))
                    {
                        // The navigationContextToLoad is broken at this level
                        break;
                    }

                    navigationContext.NavigationPath.Add(navigationContextToLoad.NavigationPath[i]);
                    ++navigationLevel;
                }

                // navigationLevel equals the count of levels copied, so the header is checked at
                // the first level past the kept path.
                NavigationHeader compatibleNavigationHeader = BuildCompatibleNavigationHeader(navigationTreeDefinition, navigationContextToLoad.NavigationHeader, navigationLevel);
                compatibleNavigationHeader.DeepCopyTo(navigationContext.NavigationHeader);
            }

            return navigationContext;
        }

        /// <summary>
        /// Returns a new constructed NavigationHeader, in a given navigation context. If there ia compatible information, it will be copied from the navigationHeaderToLoad; otherwise it will
        /// be constructed by default
        /// </summary>
        /// <param name="navigationTreeDefinition">Navigation tree used to test the navigation header compatibility</param>
        /// <param name="navigationHeaderToLoad">Navigation header used to build the new compatible navigation header</param>
        /// <param name="navigationLevel">Level compatible of the provided navigationTreeDefinition</param>
        /// <returns>First compatible NavigationHeader</returns>
        private static NavigationHeader BuildCompatibleNavigationHeader(NavigationTreeDefinition navigationTreeDefinition, NavigationHeader navigationHeaderToLoad, int navigationLevel)
        {
            NavigationHeader navigationHeader = new NavigationHeader();
            if (
                (navigationTreeDefinition != null) &&
                (navigationTreeDefinition.Levels != null) &&
                (navigationTreeDefinition.Levels.Count > navigationLevel) &&
                IsCompatibleNavigationTreeDefinition(navigationTreeDefinition, navigationHeaderToLoad, navigationLevel) 
                )
            {
                navigationHeaderToLoad.DeepCopyTo(navigationHeader);
            }
            else
            {
                // Adapt the navigationHeader
                NavigationHeader.NavigationSourceEnum navigationSourceEnum = BuildCompatibleNavigationSource(navigationTreeDefinition, navigationLevel);

                // When the saved header does not fit, an empty header is returned, using only the
                // source that the tree expects at this level.
                return new NavigationHeader(navigationSourceEnum);
            }

            return navigationHeader;
        }

        private static NavigationHeader.NavigationSourceEnum BuildCompatibleNavigationSource(NavigationTreeDefinition navigationTreeDefinition, int navigationLevel)
        {
            if (navigationTreeDefinition != null)
            {
                // Adapt the navigationHeader
                if (navigationTreeDefinition.Levels != null)
                {
                    // Beyond the tree's depth, a tree that searches in segments gets Segment; any
                    // other case falls back to Match.
                    if (navigationTreeDefinition.Levels.Count > navigationLevel)
                    {
                        // Search source is compatible level by level
                        return NavigationHeader.CreateNavigationSource(navigationTreeDefinition.Levels[navigationLevel].SearchSource);
                    }
                    
                    if ((navigationTreeDefinition != null) && navigationTreeDefinition.HasSearchInSegmentSource())
                    {
                        // The navigationHeader that needs to be computed corresponds in a Segment level navigation
                        return NavigationHeader.NavigationSourceEnum.Segment;
                    }
                }

                // Search source is not compatible level by level, then we by default load a Match navigation
                return NavigationHeader.NavigationSourceEnum.Match;
            }

            return NavigationHeader.NavigationSourceEnum.Match;
        }

        /// <summary>
        /// Builds one AND filter for match keywords and one for segment keywords; null when there
        /// is no navigation, empty when the path has no keywords.
        /// </summary>
        private static List<KeywordFilter> ConvertNavigationContextToKeywordFilterList(NavigationContext navigationContext)
        {
            if ((navigationContext != null) && navigationContext.HasNavigation)
            {
                List<KeywordFilter> resultKeywordFilterList = new List<KeywordFilter>();

                KeywordList matchFullKeywordList = navigationContext.NavigationPath.GetNavigationPathFullKeywordList(NavigationHeader.NavigationSourceEnum.Match);
                if ((null != matchFullKeywordList) && (matchFullKeywordList.Count > 0))
                {
                    // Create a match filter
                    KeywordFilter matchFilter = new KeywordFilter(
                        matchFullKeywordList,
                        IFilter.FilterSourceFlags.Match,
                        KeywordFilter.LogicEnum.And);
                    resultKeywordFilterList.Add(matchFilter);
                }

                KeywordList segmentFullKeywordList = navigationContext.NavigationPath.GetNavigationPathFullKeywordList(NavigationHeader.NavigationSourceEnum.Segment);
                if ((null != segmentFullKeywordList) && (segmentFullKeywordList.Count > 0))
                {
                    // Create a segment filter
                    KeywordFilter segmentFilter = new KeywordFilter(
                        segmentFullKeywordList,
                        IFilter.FilterSourceFlags.Segment,
                        KeywordFilter.LogicEnum.And);
                    resultKeywordFilterList.Add(segmentFilter);
                }

                return resultKeywordFilterList;
            }

            return null;
        }

        /// <summary>
        /// Converts all filters currently selected in NavigationContext to standard keyword filters
        /// </summary>
        public static SearchContext ConvertNavigationContextToFilterContext(SearchContext searchContext)
        {
            if (searchContext == null)
            {
                return null;
            }

            if ((searchContext.NavigationContext != null) && searchContext.NavigationContext.HasNavigation)
            {
                SearchContext convertedSearchContext = new SearchContext();
                searchContext.FilterContext.DeepCopyTo(convertedSearchContext.FilterContext);
                searchContext.SortingContext.DeepCopyTo(convertedSearchContext.SortingContext);

                var navigationKeywordFilterList = ConvertNavigationContextToKeywordFilterList(searchContext.NavigationContext);
                if (navigationKeywordFilterList != null)
                {
                    // Navigation filters go ahead of the existing keyword filters in the replaced
                    // list.
                    navigationKeywordFilterList.AddRange(convertedSearchContext.FilterContext.GetAllKeywordFilterList());
                    convertedSearchContext.FilterContext.ReplaceAllKeywordFilter(navigationKeywordFilterList);
                }

                return convertedSearchContext;
            }
            else
            {
                // No conversion
                SearchContext convertedSearchContext = new SearchContext();
                searchContext.DeepCopyTo(convertedSearchContext);
                return convertedSearchContext;
            }
        }
    }
}
