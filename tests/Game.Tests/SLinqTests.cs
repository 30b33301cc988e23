using System;
using System.Collections.Generic;
using SLinq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SLinqTests
	{
		private class Weighted : IWeighted
		{
			public float Weight { get; set; }
		}

		[Fact]
		public void RulesThatJobsRestOn()
		{
			Assert.ThrowsAny<Exception>(() => new int[0].First());
			Assert.Equal("b", new[] { "ccc", "b", "dd" }.Best(s => s.Length));
			Assert.Null(new string[0].Best(s => s.Length));

			var zero = new Weighted { Weight = 0f };
			var items = new List<Weighted> { zero, new Weighted { Weight = 1f }, new Weighted { Weight = 2f } };
			for (int i = 0; i < 200; i++)
			{
				Assert.NotSame(zero, items.WeightedRandom());
			}
		}
	}
}
