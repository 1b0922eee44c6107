using System;

namespace Dordevel
{
    public interface INetworkRewarded
    {
        /// <summary>
        /// onComplete receives the reward flag of each rewarded show.
        /// </summary>
        void OnInitRewarded(Action<bool> onComplete);
        void OnBeginLoadRewarded();
        bool IsRewardedReady();
        void ShowRewarded();
        bool IsRewardedEnabled();
    }
}
