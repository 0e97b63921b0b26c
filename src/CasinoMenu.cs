/*
 * Runs a slot-machine screen where the player picks a bet, pays it, and a random draw either
 * unlocks a locked car, level or helmet, pays out coins, grants a free spin, or loses. The chance
 * of an item win depends on how many slot-machine items are still locked and on the bet.
 * OnStartButtonClick charges the bet and calls Lottery. Lottery draws the prize, applies the
 * reward at once, builds the three symbols the reels must stop on, and starts RunSlots. RunSlots
 * plays the three reel animations one after another, then shows the result popup and re-enables
 * input. _isSlotAnimRunning and the disabled buttons block a new spin until RunSlots has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
using System;


public class CasinoMenu : MenuScreenBase
{
    /// <summary>
    /// Car, Level and Helmet take the implicit values 0, 1 and 2 because they follow NoWin = -1, so
    /// only the item prizes are non-negative. FakeVictory is a loss whose reels show two matching
    /// symbols and one that differs.
    /// </summary>
    public enum Prize { CashPrize = -2, NoWin = -1, Car, Level, Helmet, FreeSpin = -3, FakeVictory = -5 }

    // The time between two slot's set prizes		
    public float slotAnimDelay = 0.25f;

    public Text betText;
    public Text chanceText;
    public Text carsTotalText;
    public Text levelsTotalText;
    public Text helmetsTotalText;
    public Text coinsTotalText;
    public Text betButtonText;
    public Text startButtonText;

    private Sprite chestSprite;
    private Sprite freeSpinSprite;

    public Button backButton;
    public Button iapShopButton;
    public Button betButton;
    public Button startButton;

    public Animator betButtonAnim;
    public Animator startButtonAnim;

    public Animator infoScreenAnim;
    public Animator slot1Anim;
    public Animator slot2Anim;
    public Animator slot3Anim;
    public Animator ledRibbonAnimLeft;
    public Animator ledRibbonAnimRight;

    /// <summary>
    /// Animator parameter IDs are hashed once in Awake so the per-frame SetBool and SetTrigger
    /// calls skip string lookups.
    /// </summary>
    private int _isPressedParam;
    private int _showBetScreenParam;
    private int _runSlotParam;
    private int _animateLedsParam;

    /// <summary>
    /// Set by Lottery and cleared by RunSlots after the outcome is resolved. While it is true,
    /// OnStartButtonClick does nothing.
    /// </summary>
    private bool _isSlotAnimRunning;
    /// <summary>
    /// Only OnBetButtonClick changes the bet, so it is always one of 100, 200, 300, 400 or 500.
    /// WhatIsChanceToWin picks its curve from this value.
    /// </summary>
    private int _bet = 100;
    private float chanceToWin;
    private float _betPitch = 1.0f;
    /// <summary>
    /// Mirrors the back button's interactable state, so TransitionToPreviousScreen is also refused
    /// when it is reached from somewhere other than the button during a spin.
    /// </summary>
    private bool _backButtonEnabled = true;

    public AudioSource _buttonSound;

    /// <summary>
    /// Coin payout chosen by GiveRandomPrize. RunSlots reads it later to show the amount in the
    /// cash popup.
    /// </summary>
    private int _cashAmount;

    //Dummy variables to annul when testing popups without spinning whole slot machine
    public float DUMMY_CHANCE;
    public bool DUMMY_USE_DUMMY_CHANCE;
    public bool DUMMY_USE_DUMMY_PRIZE;
    public bool DUMMY_USE_DUMMY_CASH_PRIZE;
    private const bool DISABLE_IAP_MENU = false;

    private LocalizationManager _lman;

    /// <summary>
    /// One reel symbol: a prize type plus the item id used to look up its sprite and name. Cash and
    /// free-spin entries use id 0.
    /// </summary>
    public class SlotEntry
    {
        public Prize prizeType;
        public int id;
        public SlotEntry(Prize prizeType, int id)
        {
            this.prizeType = prizeType;
            this.id = id;
        }
    }

    // ------------------------ Unity methods ------------------------
    protected override void Awake()
    {
        base.Awake();

        _isPressedParam = Animator.StringToHash("isPressed");
        _showBetScreenParam = Animator.StringToHash("showBetScreen");
        _runSlotParam = Animator.StringToHash("runSlot");
        _animateLedsParam = Animator.StringToHash("animate");

        _buttonSound = GetComponent<AudioSource>();

        // Chest and free-spin sprites are cached once and reused as filler symbols and as the cash
        // and free-spin faces on the reels.
        chestSprite = SingletonBase<AssetManager>.Instance.GetSprite("machine_chest");
        freeSpinSprite = SingletonBase<AssetManager>.Instance.GetSprite("free_spin");

        // Shows the starting chance for the default 100 bet. For example, a chance of 0.25 is
        // displayed as "25.0%".
        chanceText.text = (WhatIsChanceToWin() * 100).ToString("0.0") + "%";
    }

    protected override void Start()
    {
        base.Start();

        // _lman is assigned here rather than in Awake. DidEnterMenu, OnBetButtonClick and the
        // popups depend on it, so they must not run before Start.
        _lman = SingletonBase<LocalizationManager>.Instance;
        betText.font = _lman.GetCurrentFontFamily();

        // Routes the bet button's own AudioSource through the mixer's first group matching "FX".
        // The mixer must contain such a group, or the indexer fails.
        _buttonSound.outputAudioMixerGroup = SingletonBase<AudioManager>.Instance.audioMixer.FindMatchingGroups("FX")[0];
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Refreshes the unlocked counters every time the menu is enabled, because items may have
        // been unlocked elsewhere.
        UpdateInfoScreen();
    }

    public override void DidEnterMenu()
    {
        base.DidEnterMenu();

        AnalyticsController.GameAnalyticsDesignEvent(new string[] { "Menu", "Enter", "Casino" }, 0f);

        // Rebuilds the localized bet label from the current bet, since the bet persists across
        // visits to the menu.
        betText.text = _lman.GetString("bet") + "\n" + _bet.ToString();
    }

    public override void TransitionToPreviousScreen()
    {
        // Ignored while a spin is running, so the player cannot leave mid-animation.
        if (_backButtonEnabled)
            base.TransitionToPreviousScreen();
    }

    //event handlers
    public void OnStartButtonDown()
    {
        // Checks IsInteractable so the press sound and pressed pose are not played while the
        // buttons are disabled during a spin.
        if (startButton.IsInteractable())
        {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("ButtonDown");
            startButtonAnim.SetBool(_isPressedParam, true);
        }
    }

    public void OnStartButtonUp()
    {
        if (startButton.IsInteractable())
        {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("ButtonUp");
            startButtonAnim.SetBool(_isPressedParam, false);
        }
    }

    public void OnStartButtonClick()
    {
        // Checks run in this order: no spin in progress, a non-zero chance (some item still
        // locked), and enough coins. Only then is the bet deducted and the spin started. Each
        // failed check shows its own popup, except a running spin, which is ignored silently.
        if (!_isSlotAnimRunning)
        {
            if (WhatIsChanceToWin() > 0)
            {
                if (CheckCost())
                {
                    // Coins are taken before Lottery runs, so any cash prize is credited on top of
                    // the reduced balance. A free spin re-enters Lottery directly and is not
                    // charged again.
                    SingletonBase<GameManager>.Instance.PlayerData.AddCoins(-_bet);
                    SingletonBase<GameManager>.Instance.PlayFlyingCoins(-_bet);
                    SingletonBase<AudioManager>.Instance.FXPlayOneShot("button_press");
                    ledRibbonAnimLeft.SetBool(_animateLedsParam, true);
                    ledRibbonAnimRight.SetBool(_animateLedsParam, true);
                    Lottery();
                }
                else
                {
                    CasinoMenuPopUps(Utils.Popups.NoCoins);
                }
            }
            else
            {
                CasinoMenuPopUps(Utils.Popups.ZeroWinChance);
            }
        }
    }

    public void OnBetButtonDown()
    {
        if (betButton.IsInteractable())
        {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("ButtonDown");
            betButtonAnim.SetBool(_isPressedParam, true);
        }
    }

    public void OnBetButtonUp()
    {
        if (betButton.IsInteractable())
        {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("ButtonUp");
            betButtonAnim.SetBool(_isPressedParam, false);
        }
    }

    public void OnBetButtonClick()
    {
        // Cycles the bet 100 → 200 → 300 → 400 → 500 → 100.
        _bet += 100;
        if (_bet > 500)
        {
            _bet = 100;
        }
        betText.text = _lman.GetString("bet") + "\n" + _bet.ToString();
        // Raises the click pitch with the bet, from 1.1 at 100 up to 1.5 at 500.
        _buttonSound.pitch = 1 + _bet / 1000.0f;
        _buttonSound.PlayOneShot(SingletonBase<AudioManager>.Instance.GetAudioClip("button_press"));
        infoScreenAnim.SetTrigger(_showBetScreenParam);
        // Recomputes the displayed chance because the exponent and floor in WhatIsChanceToWin
        // depend on the bet.
        chanceText.text = (WhatIsChanceToWin() * 100).ToString("0.0") + "%";
    }

    //IAP button event handler. As in do the transition
    public void IapButtonOnClick()
    {
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.IAPShop);
    }

    //updates the text component on screen about unlocked contents

    private void UpdateInfoScreen()
    {
        // Each counter shows items won from the machine against all machine-unlockable items, with
        // starter items removed from both sides. For example, 8 unlocked, 5 starters and 20 total
        // give "3/15". The subtraction happens before the string concatenation.
        carsTotalText.text = _gman.GetUnlockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - _gman.starterCarCount + "/" + (_gman.GetAllUnlockableItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - _gman.starterCarCount);
        levelsTotalText.text = _gman.GetUnlockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - _gman.starterLevelCount + "/" + (_gman.GetAllUnlockableItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - _gman.starterLevelCount);
        helmetsTotalText.text = _gman.GetUnlockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - _gman.starterHelmetCount + "/" + (_gman.GetAllUnlockableItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - _gman.starterHelmetCount);
    }

    //enables and disables user input to buttons
    void SetCasinoButtonsInteractable(bool isInteractable)
    {
        backButton.interactable = isInteractable;
        // Kept in step with the back button so TransitionToPreviousScreen follows the same lock.
        _backButtonEnabled = isInteractable;
        betButton.interactable = isInteractable;
        iapShopButton.interactable = isInteractable;
        startButton.interactable = isInteractable;
    }

    public void CasinoMenuPopUps(Utils.Popups popup)
    {
        if (popup == Utils.Popups.NoCoins)
        {
            var popUp = MenuHandlerScript.GetPopup(Utils.Popups.NoCoins);
            // The NoCoins popup gets two callbacks. One only hides the popup, the other opens the
            // IAP shop and then hides it. The ZeroWinChance popup has a single hide callback.
            popUp.Init(_lman.GetString("whoops"), _lman.GetString("not_enough_coins"), string.Empty, string.Empty, string.Empty, null, Vector2.zero, () => { popUp.Hide(); }, () => { MenuHandlerScript.TransitionToNextScreen(Utils.Menus.IAPShop); popUp.Hide(); }, -1f);
            MenuHandlerScript.ShowPopup(popUp);
        }
        else if (popup == Utils.Popups.ZeroWinChance)
        {
            Popup popUp = MenuHandlerScript.GetPopup(Utils.Popups.ZeroWinChance);
            popUp.Init(_lman.GetString("wow"), _lman.GetString("zero_win_chance"), string.Empty, string.Empty, string.Empty, null, Vector2.zero, () => { popUp.Hide(); }, null, -1f);
            MenuHandlerScript.ShowPopup(popUp);
        }
    }

    private void ShowWinPopUp(string prizeName, Sprite image, Vector2 imageScale)
    {
        Debug.Log("prize name " + prizeName);
        var popUp = MenuHandlerScript.GetPopup(Utils.Popups.WinPopup);
        // Win popups get no button callbacks and pass 1.5f where the other popups pass -1f.
        popUp.Init(_lman.GetString("you_got"), prizeName, string.Empty, string.Empty, string.Empty, image, imageScale, null, null, 1.5f);
        MenuHandlerScript.ShowPopup(popUp);
    }

    //check if player has enough coins to player this game
    private bool CheckCost()
    {
        // A balance equal to the bet is enough, so 100 coins allow a 100 bet.
        if (_bet <= SingletonBase<GameManager>.Instance.PlayerData.coins)
            return true;
        return false;
    }

    /// <summary>
    /// Win chance comes from the ratio of still-locked machine items to all machine-unlockable
    /// items (starters excluded), raised to a bet-dependent exponent and clamped to a bet-dependent
    /// floor. Higher bets use smaller exponents, which push the ratio toward 1.
    /// </summary>
    private float WhatIsChanceToWin()
    {
        //calculate locked items using game manager's dictionaries
        int allUnlockables = (_gman.GetAllUnlockableItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - _gman.starterCarCount) +
                                  (_gman.GetAllUnlockableItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - _gman.starterHelmetCount) +
                                  (_gman.GetAllUnlockableItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - _gman.starterLevelCount);

        // Counts locked items of all three types together, so the chance reflects the whole pool
        // rather than any single type.
        int lockedItems = _gman.GetLockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count +
                                  _gman.GetLockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count +
                                  _gman.GetLockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count;

        Debug.Log("players cars" + (_gman.PlayerData.openCarIds.Count - _gman.starterCarCount));
        Debug.Log("players levels" + (_gman.PlayerData.openLevelIds.Count - _gman.starterLevelCount));
        Debug.Log("players helmets" + (_gman.PlayerData.openHelmetIds.Count - _gman.starterHelmetCount));
        Debug.Log("total amount" + allUnlockables);
        Debug.Log("locked items" + lockedItems);
        float chance = 1f;
        // With nothing left to unlock the chance is 0. OnStartButtonClick then shows the
        // zero-chance popup instead of spinning.
        if (lockedItems <= 0)
            chance = 0;
        else
        {
            switch (_bet)
            {
                case 100:
                    {
                        // Squaring favours a nearly full collection less. With 10 locked of 40,
                        // the ratio is 0.25 and the chance becomes 0.0625.
                        chance = Mathf.Pow((float)lockedItems / allUnlockables, 2);
                        // The floor rises by 0.01 per 100 of bet (0.01 up to 0.05). For example, 1
                        // locked of 200 gives 0.000025 squared, which is lifted to 0.01.
                        chance = Mathf.Clamp(chance, 0.01f, 1f);
                        return chance;
                    }
                case 200:
                    {
                        chance = Mathf.Pow((float)lockedItems / allUnlockables, 1.5f);
                        chance = Mathf.Clamp(chance, 0.02f, 1f);
                        return chance;
                    }
                case 300:
                    {
                        // A 300 bet uses the raw ratio, so 10 of 40 locked gives 0.25.
                        chance = Mathf.Pow((float)lockedItems / allUnlockables, 1f);
                        chance = Mathf.Clamp(chance, 0.03f, 1f);
                        return chance;
                    }
                case 400:
                    {
                        // The square root lifts small ratios: 10 of 40 locked gives 0.5.
                        chance = Mathf.Pow((float)lockedItems / allUnlockables, 0.5f);
                        chance = Mathf.Clamp(chance, 0.04f, 1f);
                        return chance;
                    }
                case 500:
                    {
                        // A cube root lifts them further: 0.25 becomes about 0.63.
                        chance = Mathf.Pow((float)lockedItems / allUnlockables, 0.33333f);
                        chance = Mathf.Clamp(chance, 0.05f, 1f);
                        return chance;
                    }
                default:
                    {
                        return 1.0f;
                    }
            }
        }

        return chance;
    }

    private Prize GiveRandomPrize()
    {
        // The draw is an integer from 0 to 100 inclusive (101 values), and the spin wins when it
        // is below chance × 100. For example, a chance of 0.0625 gives 6.25, so draws 0 through 6
        // win: 7 of 101 outcomes.
        int winDraw = UnityEngine.Random.Range(0, 101);
        float chance = WhatIsChanceToWin() * 100;
        if (winDraw >= chance)
        {
            // A losing spin draws 0 to 99 and walks down a ladder. 99 pays 10× the bet, 97–98 pay
            // 5×, 95–96 pay 3×, 92–94 pay 1.5×, 88–91 return the bet, and 84–87 pay half. 76–83
            // give a free spin, 36–75 a fake victory, and 0–35 nothing.
            int lossDraw = UnityEngine.Random.Range(0, 100);

            // Reset on every losing draw so a non-cash loss does not carry an earlier payout. Cash
            // branches then credit coins and save immediately, before any animation plays.
            _cashAmount = 0;
            if (lossDraw == 99)
            {
                _cashAmount = _bet * 10;
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw >= 97)
            {
                _cashAmount = _bet * 5;
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw >= 95)
            {
                _cashAmount = _bet * 3;
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw >= 92)
            {
                // Bets are multiples of 100, so rounding has no effect here. A 100 bet pays 150.
                _cashAmount = Mathf.RoundToInt(_bet * 1.5f);
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw > 87)
            {
                _cashAmount = _bet;
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw > 83)
            {
                _cashAmount = Mathf.RoundToInt(_bet / 2f);
                SingletonBase<GameManager>.Instance.PlayerData.AddCoins(_cashAmount);
                _gman.SaveGame();
                return Prize.CashPrize;
            }
            else if (lossDraw > 75)
            {
                return Prize.FreeSpin;
            }
            else if (lossDraw > 35)
            {
                return Prize.FakeVictory;
            }
            else
            return Prize.NoWin;
        }
        else
        {
            // A winning draw picks uniformly among the item types that still have locked items,
            // not among the items themselves. A type with one locked item is as likely as a type
            // with many.
            List<Prize> availablePrizeTypes = new List<Prize>();
            if (_gman.GetLockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count > 0)
                availablePrizeTypes.Add(Prize.Car);
            if (_gman.GetLockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count > 0)
                availablePrizeTypes.Add(Prize.Level);
            if (_gman.GetLockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count > 0)
                availablePrizeTypes.Add(Prize.Helmet);

            //if there is a locked item of any type, give a prize of a random available type
            if (availablePrizeTypes.Count > 0)
                return availablePrizeTypes[UnityEngine.Random.Range(0, availablePrizeTypes.Count)];
        }
        // Reached only when a winning draw finds no locked item of any type.
        return Prize.NoWin;
    }

    //lets main menu set unlocked sprites
    public static Sprite GetThumbSprite(Prize prizeType, int id)
    {
        Sprite sprite = null;
        var sb = new System.Text.StringBuilder();
        // Builds the sprite asset name from the prize. A car uses its nameKey plus "_red_built", a
        // helmet with id 3 gives "helmet3Red", and a level with id 3 gives "level3". NoWin and
        // FakeVictory fall through and return null.
        switch (prizeType)
        {
            case Prize.Car:
                {
                    CarBehavior car = SingletonBase<GameManager>.Instance.resourceManager.GetCar(id);
                    sb.Append(car.nameKey);
                    sb.Append("_red_built");
                    sprite = SingletonBase<AssetManager>.Instance.GetSprite(sb.ToString());
                    break;
                }
            case Prize.Helmet:
                {
                    sb.Append("helmet");
                    sb.Append(id);
                    sb.Append("Red");
                    sprite = SingletonBase<AssetManager>.Instance.GetSprite(sb.ToString());
                    break;
                }
            case Prize.Level:
                {
                    sb.Append("level");
                    sb.Append(id);
                    sprite = SingletonBase<AssetManager>.Instance.GetSprite(sb.ToString());
                    break;
                }
            case Prize.CashPrize:
                {
                    sprite = SingletonBase<AssetManager>.Instance.GetSprite("machine_chest");
                    break;
                }
            case Prize.FreeSpin:
                {
                    sprite = SingletonBase<AssetManager>.Instance.GetSprite("free_spin");
                    break;
                }
        }
        return sprite;
    }

    private int[] HashSetToIntArray(HashSet<int> hashSet)
    {
        // Copies the set into an array so Lottery can pick an element by random index.
        int[] array = new int[hashSet.Count];
        hashSet.CopyTo(array);
        return array;
    }

    public static string GetPrizeName(Prize prizeType, int id)
    {
        string key = string.Empty;

        ResourceManager resourceManager = SingletonBase<GameManager>.Instance.resourceManager;

        // Returns the localization key of the item, not the displayed text. Callers pass it
        // through the LocalizationManager. An unknown id or a non-item prize yields an empty key.
        switch (prizeType)
        {
            case Prize.Car:
                if (resourceManager.carContentInfo.ContainsKey(id))
                {
                    key = resourceManager.carContentInfo[id].localizationKey;
                }
                break;
            case Prize.Level:
                if (resourceManager.levelContentInfo.ContainsKey(id))
                {
                    key = resourceManager.levelContentInfo[id].nameKey;
                }
                break;
            case Prize.Helmet:
                if (resourceManager.helmetContentInfo.ContainsKey(id))
                {
                    key = resourceManager.helmetContentInfo[id].nameKey;
                }
                break;
        }
        return key;
    }
    private void Lottery()
    {
        // Logs the bet for analytics on every spin, including free spins, which re-enter here from
        // RunSlots.
        AnalyticsController.GameAnalyticsDesignEvent(new string[] { "Slot machine", "Played", "Bet" }, _bet);
        _isSlotAnimRunning = true;

        // Input is disabled before the draw and re-enabled only by RunSlots once the result has
        // been shown.
        SetCasinoButtonsInteractable(false);
        UpdateInfoScreen();

        // Locked sets are read before the prize is drawn. They feed both the id pick for an item
        // win and the filler symbols on the reels.
        HashSet<int> lockedCars = SingletonBase<GameManager>.Instance.GetLockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine);

        HashSet<int> lockedHelmets = SingletonBase<GameManager>.Instance.GetLockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine);

        HashSet<int> lockedLevels = SingletonBase<GameManager>.Instance.GetLockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine);

        int[] lockedCarsArray = HashSetToIntArray(lockedCars);
        int[] lockedHelmetsArray = HashSetToIntArray(lockedHelmets);
        int[] lockedLevelsArray = HashSetToIntArray(lockedLevels);

        // Draws the outcome and applies any coin reward. Item rewards are granted in the switch
        // below.
        Prize prizeWon = GiveRandomPrize();

        Debug.Log("prize won: " + prizeWon);

        int prizeId = 0;
        // For an item win, a random locked id of the drawn type is added to the player's
        // collection. It is then removed from the local set and the array is rebuilt, so the won
        // item does not appear as a filler symbol on the reels.
        switch (prizeWon)
        {
            case Prize.Car:
                prizeId = lockedCarsArray[UnityEngine.Random.Range(0, lockedCarsArray.Length)];
                SingletonBase<GameManager>.Instance.AddItemToPlayersCollection(Utils.ItemType.Car, prizeId, true, true);
                Debug.Log("car added with id " + prizeId);
                lockedCars.Remove(prizeId);
                lockedCarsArray = HashSetToIntArray(lockedCars);
                // Achievement values use unlocked-by-machine counts minus 5, while
                // UpdateInfoScreen and WhatIsChanceToWin subtract the starter counts instead.
                SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.WinCarsFromCasino, SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - 5);
                break;
            case Prize.Helmet:
                prizeId = lockedHelmetsArray[UnityEngine.Random.Range(0, lockedHelmetsArray.Length)];
                SingletonBase<GameManager>.Instance.AddItemToPlayersCollection(Utils.ItemType.Helmet, prizeId, true, true);
                Debug.Log("helmet added with id " + prizeId);
                lockedHelmets.Remove(prizeId);
                lockedHelmetsArray = HashSetToIntArray(lockedHelmets);
                SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.WinHelmetsFromCasino, SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - 5);
                break;
            case Prize.Level:
                prizeId = lockedLevelsArray[UnityEngine.Random.Range(0, lockedLevelsArray.Length)];
                SingletonBase<GameManager>.Instance.AddItemToPlayersCollection(Utils.ItemType.Level, prizeId, true, true);
                Debug.Log("level added with id " + prizeId);
                lockedLevels.Remove(prizeId);
                lockedLevelsArray = HashSetToIntArray(lockedLevels);
                SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.WinArenasFromCasino, SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - 5);
                break;
        }

        // The total is recomputed after any unlock above, so it already includes the item just
        // won.
        int totalItemsPlayerHas = SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - 5 +
            SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - 5 +
            SingletonBase<GameManager>.Instance.GetUnlockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - 5;
        SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.WinItemsFromCasino
            , totalItemsPlayerHas);

        // Pool of remaining locked items across all types. It supplies the reel filler symbols and
        // the losing symbols in the final row.
        List<SlotEntry> lockedContent = new List<SlotEntry>();

        for (int i = 0; i < lockedCarsArray.Length; i++)
            lockedContent.Add(new SlotEntry(Prize.Car, lockedCarsArray[i]));

        for (int i = 0; i < lockedHelmetsArray.Length; i++)
            lockedContent.Add(new SlotEntry(Prize.Helmet, lockedHelmetsArray[i]));

        for (int i = 0; i < lockedLevelsArray.Length; i++)
            lockedContent.Add(new SlotEntry(Prize.Level, lockedLevelsArray[i]));

        // GetComponentsInChildren also returns an Image on the slot object itself if it has one.
        // SetRandomSpritesToSlot skips the first and last entries of this array.
        Image[] slot1Images = slot1Anim.gameObject.GetComponentsInChildren<Image>();
        Image[] slot2Images = slot2Anim.gameObject.GetComponentsInChildren<Image>();
        Image[] slot3Images = slot3Anim.gameObject.GetComponentsInChildren<Image>();

        SetRandomSpritesToSlot(slot1Images, lockedContent);
        SetRandomSpritesToSlot(slot2Images, lockedContent);
        SetRandomSpritesToSlot(slot3Images, lockedContent);

        // The three symbols the reels stop on, in reel order.
        SlotEntry[] finalRow = new SlotEntry[3];

        // Every outcome other than NoWin and FakeVictory shows three identical symbols. Cash and
        // free-spin rows use id 0. RunSlots detects the result by checking for three matching
        // prize types.
        if (prizeWon != Prize.NoWin && prizeWon != Prize.FakeVictory)
        {
            for (int i = 0; i < 3; i++)
            {
                finalRow[i] = new SlotEntry(prizeWon, prizeId);
            }
        }
        else
        {
            SlotEntry r1 = null;
            SlotEntry r2 = null;
            // r2 is drawn until its type differs from r1. If the types match, r2 is replaced by a
            // cash entry instead of drawing again. Either way r2 never shares r1's type, so a
            // losing row can never show three matching types.
            if (lockedContent.Count > 0)
            {
                r1 = lockedContent[UnityEngine.Random.Range(0, lockedContent.Count)];

                bool looping = true;
                while (looping)
                {
                    r2 = lockedContent[UnityEngine.Random.Range(0, lockedContent.Count)];
                    if (r2.prizeType != r1.prizeType)
                    {
                        //fake victory not defined here... because happens with no other winnings on screen
                        looping = false;
                    }
                    else
                    {
                        if (r2.prizeType == Prize.CashPrize)
                        {
                            r2 = new SlotEntry(Prize.FreeSpin, 0);
                        }
                        else if (r2.prizeType == Prize.FreeSpin)
                        {
                            r2 = new SlotEntry(Prize.CashPrize, 0);

                        }
                        else
                        {
                            r2 = new SlotEntry(Prize.CashPrize, 0);
                        }
                        looping = false;
                    }
                }
            }

            // NoWin shows r1, r2, r1 so the outer reels match and the middle one breaks the line.
            // FakeVictory shows r1, r1, r2 so the first two match and only the last reel misses.
            if (prizeWon == Prize.NoWin)
            {
                finalRow[0] = r1;
                finalRow[1] = r2;
                finalRow[2] = r1;
            }
            else
            {
                finalRow[0] = r1;
                finalRow[1] = r1;
                finalRow[2] = r2;
            }
        }
        // The coroutine owns the rest of the spin: reel animation, popup, and restoring input.
        StartCoroutine(RunSlots(finalRow));
    }

    private void SetRandomSpritesToSlot(Image[] images, List<SlotEntry> lockedContent)
    {
        //skip first and last because are occupied by black images
        for (int prizeIndex = 1; prizeIndex < images.Length - 1; prizeIndex++)
        {
            // For each inner image: draws 3–9 (7 of 10) show a random locked item, while draws 0–2
            // show a chest or free-spin sprite with equal odds. An empty pool also falls back to
            // chest or free spin.
            int randomNum = UnityEngine.Random.Range(0, 10);
            if (randomNum > 2)
            {
                if (lockedContent.Count > 0)
                {
                    SlotEntry slotEntry = lockedContent[UnityEngine.Random.Range(0, lockedContent.Count)];
                    SetSprite(slotEntry.prizeType, slotEntry.id, images[prizeIndex]);
                }
                else
                {
                    int i = UnityEngine.Random.Range(0, 2);
                    if (i == 0)
                    {
                        images[prizeIndex].sprite = chestSprite;
                    }
                    else
                    {
                        images[prizeIndex].sprite = freeSpinSprite;
                    }
                    images[prizeIndex].SetNativeSize();
                }

            }
            else
            {
                int i = UnityEngine.Random.Range(0, 2);
                if (i == 0)
                {
                    images[prizeIndex].sprite = chestSprite;
                }
                else
                {
                    images[prizeIndex].sprite = freeSpinSprite;
                }
                images[prizeIndex].SetNativeSize();
            }
        }
    }

    private void SetSprite(Prize prize, int prizeID, Image image)
    {
        // NoWin and FakeVictory match no case and leave the image unchanged.
        switch (prize)
        {
            case Prize.Car:
                image.sprite = GetThumbSprite(Prize.Car, prizeID);
                image.SetNativeSize();
                break;
            case Prize.Helmet:
                {
                    image.sprite = GetThumbSprite(Prize.Helmet, prizeID);
                    image.SetNativeSize();
                    // Helmets are enlarged to 2.5× their native size after SetNativeSize, so their
                    // thumbnails match the other reel symbols.
                    Vector2 sizeDelta = image.GetComponent<RectTransform>().rect.size;
                    image.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x * 2.5f, sizeDelta.y * 2.5f);
                    break;
                }
            case Prize.Level:
                image.sprite = GetThumbSprite(Prize.Level, prizeID);
                image.SetNativeSize();
                break;
            case Prize.CashPrize:
                image.sprite = chestSprite;
                image.SetNativeSize();
                break;
            case Prize.FreeSpin:
                image.sprite = freeSpinSprite;
                image.SetNativeSize();
                break;
        }
    }

    private IEnumerator RunSlots(SlotEntry[] finalRow)
    {
        // The three reels start one after another, slotAnimDelay apart (0.25 s by default). Each
        // one waits a frame after its trigger before its final symbol is written into its last
        // child image.
        infoScreenAnim.SetTrigger(_showBetScreenParam);
        GameObject machine1 = slot1Anim.gameObject;
        slot1Anim.SetTrigger(_runSlotParam);

        yield return new WaitForEndOfFrame();

        //wait for animator to set a new prize image to child index 1 which equals to the last child component
        SetSprite(finalRow[0].prizeType, finalRow[0].id, machine1.transform.GetChild(machine1.transform.childCount - 1).GetComponent<Image>());
        yield return new WaitForSeconds(slotAnimDelay);

        infoScreenAnim.SetTrigger(_showBetScreenParam);
        GameObject machine2 = slot2Anim.gameObject;
        slot2Anim.SetTrigger(_runSlotParam);

        yield return new WaitForEndOfFrame();


        SetSprite(finalRow[1].prizeType, finalRow[1].id, machine2.transform.GetChild(machine2.transform.childCount - 1).GetComponent<Image>());
        yield return new WaitForSeconds(slotAnimDelay);

        infoScreenAnim.SetTrigger(_showBetScreenParam);
        GameObject machine3 = slot3Anim.gameObject;
        slot3Anim.SetTrigger(_runSlotParam);


        yield return new WaitForEndOfFrame();

        SetSprite(finalRow[2].prizeType, finalRow[2].id, machine3.transform.GetChild(machine3.transform.childCount - 1).GetComponent<Image>());
        yield return new WaitForSeconds(slotAnimDelay);

        // Polls only the third reel's base layer until it leaves the "CasinoSlotAnimation" state,
        // then treats the spin as finished.
        while (slot3Anim.GetCurrentAnimatorStateInfo(0).IsName("CasinoSlotAnimation"))
        {
            yield return new WaitForEndOfFrame();
        }
        ledRibbonAnimLeft.SetBool(_animateLedsParam, false);
        ledRibbonAnimRight.SetBool(_animateLedsParam, false);
        infoScreenAnim.SetTrigger(_showBetScreenParam);

        //when slotAnim has ended, set final row sprites and clean the others
        SetSprite(finalRow[0].prizeType, finalRow[0].id, machine1.transform.GetChild(0).GetComponent<Image>());
        // The final symbols are also written to child 0 of each reel, so the resting view shows
        // the result row.
        SetSprite(finalRow[1].prizeType, finalRow[1].id, machine2.transform.GetChild(0).GetComponent<Image>());
        SetSprite(finalRow[2].prizeType, finalRow[2].id, machine3.transform.GetChild(0).GetComponent<Image>());

        // The chance is refreshed after the spin because an item win reduces the locked count.
        chanceText.text = (WhatIsChanceToWin() * 100).ToString("0.0") + "%";
        //after the animation counting prizes happen and the _isSlotAnimRunning is set false. This is done in order to prevent button spamming for final results before animation actually ends
        //if all three free prizes 
        if (finalRow[0].prizeType == Prize.FreeSpin && finalRow[1].prizeType == Prize.FreeSpin && finalRow[2].prizeType == Prize.FreeSpin)
        {
            // Three free-spin symbols show a popup and wait 1.5 s. They then clear the running
            // flag and call Lottery again without charging the bet. Input stays disabled, since
            // Lottery disables it again.
            ShowWinPopUp(_lman.GetString("free_spin"), freeSpinSprite, new Vector2(2, 2));
            yield return new WaitForSeconds(1.5f);
            _isSlotAnimRunning = false;
            Lottery();
        }
        else if (finalRow[0].prizeType == Prize.CashPrize && finalRow[1].prizeType == Prize.CashPrize && finalRow[2].prizeType == Prize.CashPrize)
        {
            // The coins were already credited and saved in GiveRandomPrize. Here the popup and
            // flying-coins effect only show _cashAmount.
            ShowWinPopUp(_cashAmount + " " + _lman.GetString("coins"), chestSprite, new Vector2(2, 2));
            SingletonBase<GameManager>.Instance.PlayFlyingCoins(_cashAmount, true);
            _isSlotAnimRunning = false;
            SetCasinoButtonsInteractable(true);
        }

        else if (finalRow[0].prizeType == finalRow[1].prizeType && finalRow[0].prizeType == finalRow[2].prizeType)
        {
            // Any other three-of-a-kind is an item win. The popup image scale depends on the type:
            // 1× for levels, 6× for helmets and 2× for cars.
            if (finalRow[0].prizeType == Prize.Level)
            {
                ShowWinPopUp(_lman.GetString(GetPrizeName(finalRow[0].prizeType, finalRow[0].id)), GetThumbSprite(finalRow[0].prizeType, finalRow[0].id), new Vector2(1f, 1f));
            }
            else if (finalRow[0].prizeType == Prize.Helmet)
            {
                ShowWinPopUp(_lman.GetString(GetPrizeName(finalRow[0].prizeType, finalRow[0].id)), GetThumbSprite(finalRow[0].prizeType, finalRow[0].id), new Vector2(6f, 6f));
            }
            else
            {
                ShowWinPopUp(_lman.GetString(GetPrizeName(finalRow[0].prizeType, finalRow[0].id)), GetThumbSprite(finalRow[0].prizeType, finalRow[0].id), new Vector2(2f, 2f));
            }
            _isSlotAnimRunning = false;
            SetCasinoButtonsInteractable(true);
            int allUnlockables = (_gman.GetAllUnlockableItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count - _gman.starterCarCount) +
                                  (_gman.GetAllUnlockableItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count - _gman.starterHelmetCount) +
                                  (_gman.GetAllUnlockableItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count - _gman.starterLevelCount);

            int locked = _gman.GetLockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine).Count +
                                  _gman.GetLockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine).Count +
                                  _gman.GetLockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine).Count;

            // Share of machine items now unlocked, sent to analytics. For example, 10 still locked
            // of 40 gives 0.75.
            float unlockPercentage = 1f - (float)locked / allUnlockables;
            AnalyticsController.GameAnalyticsDesignEvent(new string[] { "Slot machine", "Prize won", "Unlock percentage" }, unlockPercentage);
        }
        else
        {
            //this else is for "NoWin" and "FakeVictory" cases
            _isSlotAnimRunning = false;
            // Losses and fake victories only restore input, with no popup.
            SetCasinoButtonsInteractable(true);
        }

        // Refreshes the counters at the end, so an item won in this spin is shown.
        UpdateInfoScreen();
    }



}
