/*
 * A single character slot on the select screen. The pref "unlocknv"+index marks an owned
 * character, "slnv" the one in use, and "unlock"+indexUnlock the level that opens the slot. Start
 * and ChangToSelect turn these into a label and tint, and CLick acts on them. Slot 0 is always
 * owned; slots 1 and 2 unlock through a finished rewarded video, and higher slots through buying
 * "buy_character" plus index minus 2. After any selection, _sl.change refreshes every slot so only
 * the equipped one shows green.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class nvControl : MonoBehaviour
{
    public slnvControl _sl;
    public int index;
    public int indexUnlock;
    public Text _text;
    public Image img;
    public Sprite[] _spr;
    // Use this for initialization

    void Start()
    {
        // Level 0 is marked unlocked on every start, so a slot with indexUnlock 0 is open from the
        // beginning.
        PlayerPrefs.SetInt("unlock0", 1);

        if (index != 0)
        {
            if (PlayerPrefs.GetInt("unlocknv" + index) == 1)
            {
                if (PlayerPrefs.GetInt("slnv") == index)
                {
                    // The equipped slot gets the green tint (19, 255, 0) and the "Equid" label.
                    img.sprite = _spr[0];
                    _text.text = "Equid";
                    img.color = new Color32(19, 255, 0, 255);
                }
                else
                {
                    img.sprite = _spr[0];
                    _text.text = "Select";
                    img.color = Color.white;
                }
            }
            else if (PlayerPrefs.GetInt("unlock" + indexUnlock) == 1)
            {
                if (index < 3)
                {
                    img.sprite = _spr[0];
                    _text.text = "Unlock";
                    img.color = Color.white;
                }
                else
                {
                    img.sprite = _spr[1];
                    _text.text = "Buy 1$";
                    img.color = Color.white;
                }
            }
            else
            {
                // While the level is still locked, the label names the level needed; for example,
                // indexUnlock 4 shows "Unlock level 4".
                img.sprite = _spr[0];
                _text.text = "Unlock level " + indexUnlock;
                img.color = Color.white;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("slnv") == index)
            {
                img.sprite = _spr[0];
                _text.text = "Equid";
                img.color = new Color32(19, 255, 0, 255);
            }
            else
            {
                img.sprite = _spr[0];
                _text.text = "Select";
                img.color = Color.white;
            }
        }
    }
    public void CLick()
    {
        if (index != 0)
        {
            // A slot whose level is locked ignores the click, even if the character is owned.
            if (PlayerPrefs.GetInt("unlock" + indexUnlock) == 1)
            {
                if (PlayerPrefs.GetInt("unlocknv" + index) == 1)
                {
                    PlayerPrefs.SetInt("slnv", index);
                    PlayerControl.Instance.ChangeNv();
                    _sl.change();
                }
                else
                {
                    if (index < 3)
                    {
                        // With no ad ready the click does nothing. Only a result named "Finished"
                        // grants the character, so a skipped video gives nothing.
                        if (Advertisement.IsReady())
                        {
                            Advertisement.Show("rewardedVideo", new ShowOptions
                            {
                                resultCallback = (res) =>
                                {
                                    if (res.ToString() == "Finished")
                                    {
                                        PlayerPrefs.SetInt("unlocknv" + index, 1);
                                        PlayerPrefs.SetInt("slnv", index);
                                        PlayerControl.Instance.ChangeNv();
                                        _sl.change();
                                    }
                                }
                            });
                        }
                    }
                    else
                    {
                        PurchaseMe();
                    }
                }
            }
        }
        else
        {
            PlayerPrefs.SetInt("slnv", index);
            _sl.change();
            PlayerControl.Instance.ChangeNv();
        }
    }
    /// <summary>
    /// Grants and equips this slot directly, with the same steps as a finished ad.
    /// </summary>
    public void UnlockMe()
    {
        PlayerPrefs.SetInt("unlocknv" + index, 1);
        PlayerPrefs.SetInt("slnv", index);
        PlayerControl.Instance.ChangeNv();
        _sl.change();
    }
    public void PurchaseMe()
    {
        // Index 3 buys "buy_character1", index 4 buys "buy_character2", and so on.
        IAPControl.Instance.BuyProductID("buy_character" + (index - 2));
    }
    public void ChangToSelect()
    {
        if (index != 0)
        {
            // Slots that are not both reachable and owned keep the label set in Start.
            if (PlayerPrefs.GetInt("unlock" + indexUnlock) == 1 && PlayerPrefs.GetInt("unlocknv" + index) == 1)
            {
                if (PlayerPrefs.GetInt("slnv") != index)
                {
                    img.sprite = _spr[0];
                    _text.text = "Select";
                    img.color = Color.white;
                }
                else
                {
                    img.sprite = _spr[0];
                    _text.text = "Equid";
                    img.color = new Color32(19, 255, 0, 255);
                }
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("slnv") != index)
            {
                img.sprite = _spr[0];
                _text.text = "Select";
                img.color = Color.white;
            }
            else
            {
                img.sprite = _spr[0];
                _text.text = "Equid";
                img.color = new Color32(19, 255, 0, 255);
            }
        }
    }
}
