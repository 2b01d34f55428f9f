/*
 * Shows one achievement's data in a UI row and handles collecting its reward. SetData stores the
 * data object and calls Set, which copies its fields into whichever UI references are assigned,
 * recomputes isCompleted from current and max, and then toggles the reward button, the collected
 * marker and the progress group. OnRewardCollectButton marks the reward collected, saves it, adds
 * the reward to the menu's currency, and calls Set again so the button is swapped for the
 * collected marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Achievements
{
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text description;
        [SerializeField] private Text count;
        [SerializeField] private Text reward;
        [SerializeField] private Image filler;
        [SerializeField] private Image icon;
        [SerializeField] private GameObject rewardButton;
        [SerializeField] private GameObject collectedObject;
        [SerializeField] private GameObject progressObject;

        private ItemData _data;

        public void SetData(ItemData data)
        {
            _data = data;
            Set();
        }

        private void Set()
        {
            if(_data != null)
            {
                if (title)
                {
                    title.text = _data.Title;
                }
                if (description)
                {
                    description.text = _data.description;
                }
                if (count)
                {
                    // The "00" format pads to two digits, so current 3 and max 10 show as "03 /
                    // 10".
                    count.text = _data.current.ToString("00") + " / " + _data.max.ToString("00");
                }
                if (filler)
                {
                    // The float cast avoids integer division, so 3 of 10 gives a fill of 0.3
                    // rather than 0.
                    filler.fillAmount = (float)_data.current / _data.max;
                }
                if (reward)
                {
                    reward.text = _data.valueOfReward.ToString("00");
                }
                if (icon)
                {
                    icon.sprite = _data.icon;
                }
                // Completion is recomputed from the counts on every Set and written back into the
                // shared data object.
                _data.isCompleted = _data.current >= _data.max;

                // Reward Btn
                if (rewardButton)
                {
                    // Exactly one of the three objects is active: the button when completed but
                    // not collected, the marker when completed and collected, the progress group
                    // otherwise.
                    rewardButton.SetActive(_data.isCompleted && !_data.isRewadCollect);
                }
                if (collectedObject)
                {
                    collectedObject.SetActive(_data.isCompleted && _data.isRewadCollect);
                }
                if (progressObject)
                {
                    progressObject.SetActive(!_data.isCompleted);
                }
            }
        }

        public void OnRewardCollectButton()
        {
            if (_data != null)
            {
                // The flag is set before saving so the saved data includes it.
                _data.isRewadCollect = true;
                AdsManager.Instance.saveData.SaveRewardCollected(_data);

                FindObjectOfType<MenuController>().addCurrency(_data.valueOfReward);
                Set();
            }
        }
    }
}
