/*
 * Describes one in-app purchase offer: the reward item and amount it grants, its price, and a
 * title and description resolved through Localization.Get once, when the object is built.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Models
{
    public class IapGoodItem
    {
        public string LocalizedTitle;
        public string LocalizedDescription;
        public int Price;

        public string RewardItemName;

        public int RewardAmount;

        /// <param name="rewardItemName">название итема в игре</param>
        /// <param name="title">заголовок для покупки</param>
        /// <param name="description">описание покупки</param>
        public IapGoodItem(string rewardItemName, int rewardItemAmount, int price, string title, string description)
        {
            RewardItemName = rewardItemName;
            RewardAmount = rewardItemAmount;
            Price = price;

            // Later language changes don't update these texts, because the keys are not kept.
            LocalizedTitle = Localization.Get(title);
            LocalizedDescription = Localization.Get(description);
        }
    }
}
