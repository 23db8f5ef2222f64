/*
 * Sends analytics calls to a Segment client, switching from an anonymous id to a known user id.
 * Initialize stores both ids, builds the options and sets up the client with the key. Identity
 * then identifies a user and links the earlier anonymous id to that user. Screen and Track send
 * the current user id and options with each call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Segment;
using Segment.Model;

namespace Elvizo.Analytics
{
    public class SegmentAnalytics: IAnalytics
    {
        protected string UserId { get; private set; }

        protected readonly IClient segmentClient;
        string AnonymousIdValue;


        protected string ReportedAnonymousId {
            get {
                return SegmentOptions?.AnonymousId;
            }
        }

        /// <summary>
        /// Carries the anonymous id only while no user id is set, and is null once a user is known.
        /// </summary>
        protected Options SegmentOptions;

        public SegmentAnalytics(LogDelegate logger) :this(new Client {
            Logger = logger
        }) { }

        public SegmentAnalytics(IClient segmentClient) {
            this.segmentClient = segmentClient;
        }
        public void Initialize(string apiKey, string anonymousId, string currentlyLoggedInUserId){
            this.AnonymousIdValue = anonymousId;
            this.UserId = currentlyLoggedInUserId;
            UpdateOptions ();
            segmentClient.Initialize(apiKey, null);
        }

        protected virtual void UpdateOptions () {
            this.SegmentOptions = string.IsNullOrEmpty(UserId) ? new Options { AnonymousId = AnonymousIdValue } : null;
        }

        public async Task Identity(string userId, IDictionary<string, object> traits = null) {
            this.UserId = userId;
            if (!string.IsNullOrEmpty(userId))
            {
                await segmentClient.Identify(userId, traits, null);

                // The options still reflect the state before this call, so the alias is sent only
                // on the first identify after anonymous use; UpdateOptions then clears them.
                if (!string.IsNullOrEmpty(SegmentOptions?.AnonymousId))
                {
                    await Alias(SegmentOptions.AnonymousId, UserId);
                }
            }

            UpdateOptions();
        }

        async Task Alias(string previousId, string userId)
        {
            await segmentClient.Alias(previousId, userId, null);
        }

        public async Task Screen(string screenName, IDictionary<string, object> properties = null)
        {
            // Keeps only the text after the last dot, so "Shop.Views.Cart" becomes "Cart"; a name
            // with no dots is kept whole.
            var lastPartofScreenName = screenName.Split('.').Last();

            await segmentClient.Screen(UserId, lastPartofScreenName, "", properties, SegmentOptions);
        }

        public async Task Track(string eventName, IDictionary<string, object> properties = null)
        {
            await segmentClient.Track(UserId, eventName, properties, SegmentOptions);
        }
    }
}
