using Microsoft.Xna.Framework;
using PerpetualEngine.Storage;
using RenderBuddy;

namespace LanguageGame.Data
{
    public class RewardItemState
    {
        public RewardState State { get; set; }
    }
}
