/*
 * Declares an analytics contract: set it up with a key and identities, then identify users and
 * report screens and tracked events asynchronously.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
namespace Elvizo.Analytics
{
    public interface IAnalytics
    {
        void Initialize(string apiKey, string anonymousId, string currentlyLoggedInUserId);

        Task Identity(string userId, IDictionary<string, object> traits = null);

        Task Screen(string screenName, IDictionary<string, object> properties = null);

        Task Track(string eventName, IDictionary<string, object> properties = null);
    }
}
