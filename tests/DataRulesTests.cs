/*
 * Checks Data's spending and chapter-unlock rules on a bare Data component: each spend either
 * takes every amount it needs or takes nothing and reports what was short.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataRulesTests
	{
		static Data NewData()
		{
			Engine.Reset();
			GameObject go = new GameObject("Data");
			// Kept inactive so the new component's Awake does not run, leaving its fields for each
			// test to set.
			go.SetActive(false);
			Data data = go.AddComponent<Data>();
			Data.self = data;
			return data;
		}

		[Fact]
		public void SpendingRulesPayOnlyWhenEverythingIsCovered()
		{
			Data data = NewData();
			data.saveCoin = 100;
			data.savePetFood = 5;
			data.saveOrderWingDebs[1] = 3;

			Assert.False(data.SetUseCoin(101));
			Assert.True(data.SetUseCoin(40));
			Assert.Equal(60, (int)data.saveCoin);

			// Result 1 means coins fall short and 2 means food does; 0 spends both, so coins drop
			// from 60 to 50 only once.
			Assert.Equal(1, data.SetUsePetFood(61, 1));
			Assert.Equal(2, data.SetUsePetFood(10, 6));
			Assert.Equal(0, data.SetUsePetFood(10, 5));
			Assert.Equal(50, (int)data.saveCoin);
			Assert.Equal(0, (int)data.savePetFood);

			Assert.Equal(2, data.SetUseWingDeb(10, 4, 1));
			Assert.Equal(0, data.SetUseWingDeb(10, 3, 1));
			Assert.Equal(40, (int)data.saveCoin);
			Assert.Equal(0, (int)data.saveOrderWingDebs[1]);
		}

		[Fact]
		public void MaxUnlockedChapterIsTheNextOneCappedAtTheLast()
		{
			Data data = NewData();
			data.savePassChapterI = -1;
			Assert.Equal(0, data.GetMaxUnlockChapterI());
			data.savePassChapterI = 29;
			Assert.Equal(29, data.GetMaxUnlockChapterI());
		}
	}
}
