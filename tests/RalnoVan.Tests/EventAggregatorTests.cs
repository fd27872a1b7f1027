using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using Xunit;

namespace RalnoVan.Tests
{
    public class EventAggregatorTests
    {
        private class NumberEvent : CompositePresentationEvent<int>
        {
        }

        [Fact]
        public void OneEventPerTypeAndAReleasedTokenReceivesNoMore()
        {
            var aggregator = new EventAggregator();
            var first = new List<int>();
            var second = new List<int>();
            // One subscription is released through Unsubscribe and the other by disposing its
            // token. Both stop delivery from then on.
            var firstToken = aggregator.GetEvent<NumberEvent>().Subscribe(first.Add);
            var secondToken = aggregator.GetEvent<NumberEvent>().Subscribe(second.Add);

            aggregator.GetEvent<NumberEvent>().Publish(1);
            aggregator.GetEvent<NumberEvent>().Unsubscribe(firstToken);
            aggregator.GetEvent<NumberEvent>().Publish(2);
            secondToken.Dispose();
            aggregator.GetEvent<NumberEvent>().Publish(3);

            // GetEvent returns one instance per event type, so subscriptions made through separate
            // calls share it.
            Assert.Same(aggregator.GetEvent<NumberEvent>(), aggregator.GetEvent<NumberEvent>());
            Assert.Equal(new[] { 1 }, first);
            Assert.Equal(new[] { 1, 2 }, second);
        }
    }
}
