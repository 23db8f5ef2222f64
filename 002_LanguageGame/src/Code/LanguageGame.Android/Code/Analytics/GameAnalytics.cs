/*
 * Reports gameplay events through the inherited Track method. Each public method builds a fresh
 * dictionary of event-specific properties, appends the same four device fields, then awaits Track
 * with a fixed event name. Enum values are sent as their member names via ToString. Callers await
 * the returned Task, and calls share no state beyond the device information read on each call.
 */
using LanguageGame.Data;
using Elvizo.Analytics;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LanguageGame.Analytics
{
    public class GameAnalytics : SegmentAnalytics
    {
        /// <summary>
        /// The optional logger is passed straight to the base constructor; null is the default.
        /// </summary>
        public GameAnalytics(Segment.LogDelegate logger = null) : base(logger)
        {
        }

        /// <summary>
        /// Uses Add, so it throws ArgumentException if the dictionary already holds any of these
        /// four keys. Event-specific keys must therefore stay distinct from deviceCategory,
        /// platform, manufacturer and deviceName. Idiom and Platform are turned into text with
        /// ToString, while Manufacturer and DeviceName are sent as read.
        /// </summary>
        protected void AddSharedEventProperties(IDictionary<string, object> properties)
        {
            properties.Add("deviceCategory", CrossDeviceInfo.Current.Idiom.ToString());
            properties.Add("platform", CrossDeviceInfo.Current.Platform.ToString());
            properties.Add("manufacturer", CrossDeviceInfo.Current.Manufacturer);
            properties.Add("deviceName", CrossDeviceInfo.Current.DeviceName);
        }

        /// <summary>
        /// isDoubled stays a bool in the payload, unlike success in CompleteLevel.
        /// </summary>
        public async Task AddMoney(int amount, CurrencyType currency, string description, bool isDoubled)
        {
            var properties = new Dictionary<string, object>()
            {
                {"amount", amount },
                {"currencyType", currency.ToString() },
                {"description", description },
                {"isDoubled", isDoubled },
            };

            AddSharedEventProperties(properties);

            await Track("Add Money", properties);
        }

        public async Task SpendMoney(int amount, CurrencyType currency, string description)
        {
            var properties = new Dictionary<string, object>()
            {
                {"amount", amount },
                {"currencyType", currency.ToString() },
                {"description", description },
            };

            AddSharedEventProperties(properties);

            await Track("Spend Money", properties);
        }

        public async Task AddItem(ItemType item, string description)
        {
            var properties = new Dictionary<string, object>()
            {
                {"item", item.ToString() },
                {"description", description },
            };

            AddSharedEventProperties(properties);

            await Track("Add Item", properties);
        }

        public async Task UseItem(ItemType item)
        {
            var properties = new Dictionary<string, object>()
            {
                {"item", item.ToString() }
            };

            AddSharedEventProperties(properties);

            await Track("Use Item", properties);
        }

        public async Task BeginLevel(string level)
        {
            var properties = new Dictionary<string, object>()
            {
                {"level", level }
            };

            AddSharedEventProperties(properties);

            await Track("Begin Level", properties);
        }

        /// <summary>
        /// success is sent as the text True or False rather than a bool, so it arrives as a string
        /// alongside the numeric currentStars.
        /// </summary>
        public async Task CompleteLevel(string level, bool success, int currentStars)
        {
            var properties = new Dictionary<string, object>()
            {
                {"level", level },
                {"success", success.ToString() },
                {"currentStars", currentStars },
            };

            AddSharedEventProperties(properties);

            await Track("Complete Level", properties);
        }

        /// <summary>
        /// Carries no event-specific data; the payload is only the four device fields.
        /// </summary>
        public async Task StoragePermissions()
        {
            var properties = new Dictionary<string, object>();

            AddSharedEventProperties(properties);

            await Track("Granted Storage Permissions", properties);
        }

		public async Task SharedGif(string level)
		{
			var properties = new Dictionary<string, object>()
			{
				{"level", level }
			};

			AddSharedEventProperties(properties);

			await Track("Shared Gif", properties);
		}
	}
}
