/*
 * Keeps the top bar in step with the player. UpdateTopUI pushes hit points, energy, mana, arcane
 * thread strength and, for druids, balance into texts and fill bars. Each update method caches the
 * values it last drew and touches the UI only when one of them changes. Hit point and mana changes
 * also show a floating difference through the fading texts. Update shows the mana and balance bars
 * once the player can cast or is a druid, and nothing here hides them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITopGameGUI : MonoBehaviour
{
    public Button nameButton;

    public Image hpProgressBar;
    public Text hpText;

    public GameObject energyBar;
    public Image energyProgressBar;
    public Text energyText;


    public GameObject manaBar;
    public GameObject arcaneStrengthBar;
    public Image manaProgressBar;
    public Text manaText;
    public Text arcaneThreadStrength;

    public ParticleSystem arcaneStrengthParticleSystem;

    public UIFadingText hits;
    public UIFadingText manaUse;

    public UIStatusEffectsGroup currentStatusEffects;
    public Image portrait;

    public GameObject balanceBar;
    public Image balanceBarProgressOriginLeft;
    public Image balanceBarProgressOriginRight;
    public Text balanceText;
    public GameObject balanceTooltipGO;
    public Text balanceTooltipText;

    /// <summary>
    /// The energy value that fills the bar completely: 500 energy fills a quarter, and anything
    /// above 2000 fills it fully because Image clamps fillAmount to one.
    /// </summary>
    private static readonly int MAX_ENERGY_SHOWING = 2000;

    private int hitPointsUpdatedLastFrame;
    private int maxHitPointsUpdatedLastFrame;
    private int manaUpdatedLastFrame;
    private int maxManaUpdatedLastFrame;
    private int lastFrameArcaneStrenghtAmount;
    private int lastFrameMaxArcaneStrenghtAmount;
    private int lastFrameSustainedArcaneStrenghtAmount;
    private int energyLastFrame;
    /// <summary>
    /// Starts at 0 and is not set in Start, so a first balance of exactly 0 leaves the bar as it
    /// was set in the editor.
    /// </summary>
    private float balanceLastFrame;

    void Start()
    {
        if (UISettings.HasEnergyBarEnabled())
        {
            ShowEnergy();
        }
        else
        {
            HideEnergy();
        }

        // These sentinels differ from ordinary non-negative readings, so the first UpdateTopUI
        // call redraws every bar.
        hitPointsUpdatedLastFrame = -1; ;
        maxHitPointsUpdatedLastFrame = -1;
        manaUpdatedLastFrame = -1;
        maxManaUpdatedLastFrame = -1;
        energyLastFrame = -1;
        lastFrameArcaneStrenghtAmount = -9;
        lastFrameMaxArcaneStrenghtAmount = -9;
        lastFrameSustainedArcaneStrenghtAmount = -9;
    }

    /// <summary>
    /// Previous readings used for the floating hit and mana differences; -1 means there is none
    /// yet, so the first reading is only recorded.
    /// </summary>
    private int lastHitPoints = -1;
    private int lastMana = -1;

    void Update()
    {
        if (!manaBar.activeSelf && GameManager.instance.player.CanUseSpells())
        {
            ShowManaBar();
        }
        
        if (!balanceBar.activeSelf && GameManager.instance.player.entityClass.id == EntityClass.Id.Druid) {
            ShowBalance();
        }
    }

    public void UpdateTopUI(Player p)
    {
        UpdateCharacterHitPoints(p.hitPoints, p.maxHitPoints);
        UpdateCharacterEnergy(p.energy);
        UpdateCharacterMana(p.GetCurrentMana(), p.GetCurrentMaxMana());
        UpdateCharacterArcaneThreadStrength(p.GetArcaneThreadsAmount(), p.maxArcaneThreads, p.GetSustainedArcaneThreadsUsed());
        if (p.entityClass.id == EntityClass.Id.Druid) {
            UpdateCharacterBalance(Druid.GetBalance(p));
        }

    }

    public void UpdateCharacterArcaneThreadStrength(int currentStrength, int maxStrength, int sustainedUse)
    {
        if (lastFrameArcaneStrenghtAmount != currentStrength
            || lastFrameMaxArcaneStrenghtAmount != maxStrength
            || lastFrameSustainedArcaneStrenghtAmount != sustainedUse)
        {
            ParticleSystem.EmissionModule emissionModule = arcaneStrengthParticleSystem.emission;
            if (currentStrength <= 0)
            {
                arcaneThreadStrength.text = "- - -";
                emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
            }
            else
            {
                // Purple means sustained threads account for all the missing strength: max 10,
                // current 6 and sustained 4 turn purple, while current 5 stays white.
                if (sustainedUse > 0 && currentStrength + sustainedUse == maxStrength)
                {
                    arcaneThreadStrength.color = ColorUtils.StressedArcaneThreadsPurple;
                }
                else 
                {
                    arcaneThreadStrength.color = Color.white;
                }
                arcaneThreadStrength.text = currentStrength + " / " + maxStrength;
                // Particles per second follow current strength, so more threads emit more
                // particles; a strength of zero or less stops emission above.
                emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(currentStrength);
            }

            lastFrameArcaneStrenghtAmount = currentStrength;
            lastFrameMaxArcaneStrenghtAmount = maxStrength;
            lastFrameSustainedArcaneStrenghtAmount = sustainedUse;
        }
    }

    public void HideBalnace() {
        balanceBar.SetActive(false);
    }

    public void ShowBalance() {
        balanceBar.SetActive(true);
    }

    private void UpdateCharacterBalance(float balance) {
        if (balanceLastFrame != balance) {
            balanceText.text = TranslateUtils.FormatAsPercentage(balance);
            // Shifts balance so that -1 maps to 0 and 1 maps to 1, and the two fills keep a 0.2
            // gap between them. Balance 0 gives 0.5, a left fill of min(0.85, 0.4) = 0.4 and a
            // right fill of 1 - 0.6 = 0.4.
            float realBalanceNormalized =  (balance + 1.0f) * 0.5f;
            balanceBarProgressOriginLeft.fillAmount = Mathf.Min(0.85f, realBalanceNormalized - 0.1f);
            // The right fill uses the left fill as read back after clamping, so a negative left
            // value counts as zero: balance -1 gives a left fill of 0 and a right fill of 0.8.
            balanceBarProgressOriginRight.fillAmount = 1.0f - (balanceBarProgressOriginLeft.fillAmount + 0.2f);
            balanceLastFrame = balance;
        }
    }

    public void ShowBalanceTooltip() {
        balanceTooltipText.text = Druid.GetBalanceTooltip();
        balanceTooltipGO.SetActive(true);
    }

    public void HideBalanceTooltip() {
        balanceTooltipGO.SetActive(false);
    }

    public void HideEnergy()
    {
        energyBar.SetActive(false);
    }

    public void ShowEnergy()
    {
        energyBar.SetActive(true);
    }

    private void UpdateCharacterEnergy(int energy)
    {
        if (energyLastFrame != energy)
        {
            energyText.text = energy.ToString();
            float energyCoef = (float)energy / MAX_ENERGY_SHOWING;
            energyProgressBar.fillAmount = energyCoef;
            energyLastFrame = energy;
        }
       
    }

    private void UpdateCharacterHitPoints(int hitPoints, int maxHitPoints)
    {
        if (hitPointsUpdatedLastFrame != hitPoints || maxHitPointsUpdatedLastFrame != maxHitPoints)
        {
            hpText.text = hitPoints + "/" + maxHitPoints;
            // The fill is the fraction of hit points left, so 30 of 40 fills three quarters.
            float hpCoef = (float)hitPoints / maxHitPoints;
            hpProgressBar.fillAmount = hpCoef;
            hpText.text = hitPoints + " / " + maxHitPoints;
            DoHitUI(hitPoints);
            hitPointsUpdatedLastFrame = hitPoints;
            maxHitPointsUpdatedLastFrame = maxHitPoints;
        }
    }

    private void DoHitUI(int hitPoints)
    {
        // A difference is shown only after a positive previous reading: 40 then 32 writes -8,
        // while the first reading or a change from 0 only records the value.
        if (lastHitPoints > 0 && hitPoints - lastHitPoints != 0)
        {
            hits.WriteInt(hitPoints - lastHitPoints);
            lastHitPoints = hitPoints;
        }
        else
        {
            lastHitPoints = hitPoints;
        }
    }

    public void ShowManaBar()
    {
        manaBar.SetActive(true);
        arcaneStrengthBar.SetActive(true);
    }

    public void HideManaBar()
    {
        manaBar.SetActive(false);
        arcaneStrengthBar.SetActive(false);
    }

    public void UpdateCharacterMana(int mana, int maxMana)
    {
        if (manaUpdatedLastFrame != mana || maxManaUpdatedLastFrame != maxMana)
        {
            manaText.text = mana + "/" + maxMana;
            // The fill is the fraction of mana left; DoMPUseUI then shows the change the same way
            // DoHitUI does for hit points.
            float manaCoef = (float)mana / maxMana;
            manaProgressBar.fillAmount = manaCoef;
            manaText.text = mana + " / " + maxMana;
            DoMPUseUI(mana);
            manaUpdatedLastFrame = mana;
            maxManaUpdatedLastFrame = maxMana;
        }
    }

    private void DoMPUseUI(int mana)
    {
        if (lastMana > 0 && mana - lastMana != 0)
        {
            manaUse.WriteInt(mana - lastMana);
            lastMana = mana;
        }
        else
        {
            lastMana = mana;
        }
    }
}
