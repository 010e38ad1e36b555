/*
 * Checks how BindableObject matches property-change names and that a setter raises its own
 * property name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class BindableObjectTests
    {
        /// <summary>
        /// An empty or null name means all properties changed, so it matches any tested name; only
        /// a different non-empty name fails. The sender passed is null.
        /// </summary>
        [Theory]
        [InlineData("Name", "Name", true)]
        [InlineData("Other", "Name", false)]
        [InlineData("", "Name", true)]
        [InlineData(null, "Name", true)]
        public void IsPropertyMatchesTheNameOrAnAllPropertiesNotification(string raised, string tested, bool expected)
        {
            Assert.Equal(expected, BindableObject.IsProperty(null, new PropertyChangedEventArgs(raised), tested));
        }

        [Fact]
        public void SettingAPropertyNotifiesItsName()
        {
            CommonTestSettings settings = new CommonTestSettings();
            List<string> names = new List<string>();
            settings.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            // Setting Name raises exactly one notification, carrying "Name".
            settings.Name = "x";
            Assert.Equal(new[] { "Name" }, names);
        }
    }
}
