/*
 * Unit tests for three parts of the client: the command-line parser that fills a table of known
 * switches, the common helpers ProxyObject and SingleSelectableCollection, and Service.SetUserId,
 * which takes the user id from the token that HttpClientHelper holds.
 */
using MarketingPlatform.Client;
using MarketingPlatform.Client.CommandLineParser;
using MarketingPlatform.Client.Common;
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;
using Parser = MarketingPlatform.Client.CommandLineParser.CommandLineParser;

namespace MarketingPlatform.Client.Tests
{
    public class CommandLineParserTests
    {
        /// <summary>
        /// Builds a fresh table on each call, because parsing writes the values into the switch
        /// objects.
        /// </summary>
        private static SortedDictionary<string, CommandLineSwitch> Switches()
        {
            return new SortedDictionary<string, CommandLineSwitch>
            {
                { "server", new CommandLineSwitch() },
                { "token", new CommandLineSwitch() },
                { "v", new CommandLineSwitch() },
            };
        }

        [Fact]
        public void ParsesValuesSignsAndDropsUnknownSwitches()
        {
            var switches = Switches();
            // Each argument covers one case. Switch names match regardless of case, and a value is
            // cut only at its first ':' or '=', so "abc=d" stays whole. '-' works like '/', a
            // trailing '+' or '-' is collected as a value of v, and unknown or bare arguments are
            // dropped without an error.
            Parser.ParseArgumentsIntoSwitches(new[] { "/TOKEN:abc=d", "-server=http://127.0.0.1:5080/", "/v+", "/v-", "/unknown:1", "bare" }, switches);

            Assert.Equal("abc=d", switches["token"].Value);
            Assert.Equal("http://127.0.0.1:5080/", switches["server"].Value);
            Assert.Equal(new[] { "+", "-" }, switches["v"].Values);
        }

        [Theory]
        [InlineData("/", "SwitchIsMissing")]
        [InlineData("-:x", "DelimiterMayNotStartSwitch")]
        public void RejectsSwitchWithoutName(string argument, string message)
        {
            var ex = Assert.Throws<ApplicationException>(() => Parser.ParseArgumentsIntoSwitches(new[] { argument }, Switches()));
            Assert.Equal(message, ex.Message);
        }
    }

    public class CommonTests
    {
        private class Answer : IInvokable<int>
        {
            public int Invoke()
            {
                return 42;
            }
        }

        [Fact]
        public void ProxyObjectInvokesTheInvokable()
        {
            Assert.Equal(42, new ProxyObject().Invoke(new Answer()));
        }

        public class Item : ViewModelBase
        {
            private bool _isSelected;

            public bool IsSelected
            {
                get { return _isSelected; }
                set { _isSelected = value; OnPropertyChanged("IsSelected"); }
            }
        }

        [Fact]
        public void SingleSelectableCollectionFollowsItemsAndSetsThem()
        {
            var collection = new SingleSelectableCollection<Item> { new Item(), new Item() };
            // IsSelectedAll has three states: false when no item is selected, null when only some
            // are, and true when all are. Setting it writes the value to every item.
            Assert.False(collection.IsSelectedAll);

            collection[0].IsSelected = true;
            Assert.Null(collection.IsSelectedAll);
            collection[1].IsSelected = true;
            Assert.True(collection.IsSelectedAll);

            collection.IsSelectedAll = false;
            Assert.All(collection, p => Assert.False(p.IsSelected));
            Assert.False(collection.IsSelectedAll);
        }
    }

    /// <summary>
    /// Shares the static HttpClientHelper state with HttpClientHelperTests. xUnit runs the tests of
    /// one collection one after another, so the tokens that each test sets do not race.
    /// </summary>
    [Collection("HttpClientHelper")]
    public class ServiceTests
    {
        [Fact]
        public void SetUserIdReadsTheTokenAndKeepsTheIdOnABadOne()
        {
            HttpClientHelper.LastToken = Convert.ToBase64String(Encoding.UTF8.GetBytes("42\t20261214"));
            Service.SetUserId();
            Assert.Equal(42, Service.UserId);

            // Neither a string that is not Base64 nor an id part that is not a number ("x7")
            // changes UserId, which stays 42.
            HttpClientHelper.LastToken = "not a token";
            Service.SetUserId();
            HttpClientHelper.LastToken = Convert.ToBase64String(Encoding.UTF8.GetBytes("x7\t20261214"));
            Service.SetUserId();
            Assert.Equal(42, Service.UserId);
        }
    }
}
