using UnityEngine;

namespace ShopPanel
{
	/// <summary>
	/// The coin and diamond packs of the shop. goods is in shop order, the order the shop buttons
	/// and TreasureBuyBag's buyIndex use; each pack is sold under its payment id sdkId.
	/// </summary>
	public class CoinDiamond : MonoBehaviour
	{
		[System.Serializable]
		public class Goods
		{
			public int sdkId;
			public bool isDiamond;
			public int num;
		}

		public Goods[] goods;

		public void CoinDiamondBuy (int index)
		{
			int sdkId = goods [index].sdkId;
			Payment.self.SetBuy (sdkId, delegate() {
				CoinDiamondBuyBack (sdkId);
				ChargeLog chargeLog = new ChargeLog (sdkId);
				Logment.self.setCharge (chargeLog);
			});
		}

		/// <summary>
		/// The payment id of the smallest diamond pack that covers what is missing for the cost,
		/// or of the largest one when none does; -1 with no diamond pack.
		/// </summary>
		public int GetPayDiamondIndex (int diamondsNeeded)
		{
			int lackNum = diamondsNeeded - (int)Data.self.saveDiamond;
			Goods fitGoods = null;
			Goods maxGoods = null;
			for (int i = 0; i < goods.Length; i++) {
				if (!goods [i].isDiamond) {
					continue;
				}
				if (maxGoods == null || goods [i].num > maxGoods.num) {
					maxGoods = goods [i];
				}
				if (goods [i].num >= lackNum && (fitGoods == null || goods [i].num < fitGoods.num)) {
					fitGoods = goods [i];
				}
			}
			if (fitGoods != null) {
				return fitGoods.sdkId;
			}
			return maxGoods != null ? maxGoods.sdkId : -1;
		}

		/// <summary>
		/// {amount, price}: what the pack gives and what it costs in the product table.
		/// </summary>
		public int[] GetPriceOfGoods (int sdkId)
		{
			return new int[] { GetGoods (sdkId).num, (int)ReadData.self.DicData [sdkId].Price };
		}

		/// <summary>
		/// Grants a paid pack and saves.
		/// </summary>
		public void CoinDiamondBuyBack (int sdkId)
		{
			Goods tempGoods = GetGoods (sdkId);
			if (tempGoods == null) {
				return;
			}
			if (tempGoods.isDiamond) {
				Data.self.saveDiamond += tempGoods.num;
			} else {
				Data.self.saveCoin += tempGoods.num;
			}
			Data.self.SetSaveData ();
		}

		Goods GetGoods (int sdkId)
		{
			for (int i = 0; i < goods.Length; i++) {
				if (goods [i].sdkId == sdkId) {
					return goods [i];
				}
			}
			return null;
		}
	}
}
