/*
 * Shows up to three timed power-up panels (fast, slow and shield) that slide into a vertical stack
 * while active and slide off-screen otherwise. Each Activate call takes the next slot from
 * activatedPows, giving a Y of -70, -110 or -150, and schedules its own Deactivate after the
 * power's duration. Deactivate then moves the panels below it up by 40 to close the gap. Update
 * eases each panel toward its target and drains its slider from 100 toward 0. Activating a power
 * that is already active does nothing, so its panel timer is not extended.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowUI : MonoBehaviour
{
    public RectTransform fastRect;
    public RectTransform slowRect, shieldRect;
    private Slider fastSlider, slowSlider, shieldSlider;

    /// <summary>
    /// Count of stacked panels, from 0 to 3; each new slot's Y and the gap-closing branches in the
    /// Deactivate methods rely on it matching the IsFast, IsSlow and IsShield flags.
    /// </summary>
    public int activatedPows;
    public float fastTime, slowTime, shieldTime;
    public float fastTimer, slowTimer, shieldTimer;
    /// <summary>
    /// Target Y of each panel while active; slot n, counting from 0, sits at -70 - 40n.
    /// </summary>
    public float fastY, slowY, shieldY;
    public bool IsFast, IsSlow, IsShield;

    void Start()
    {
        fastSlider = fastRect.GetComponentInChildren<Slider>();
        slowSlider = slowRect.GetComponentInChildren<Slider>();
        shieldSlider = shieldRect.GetComponentInChildren<Slider>();
        fastTimer = fastTime;
        slowTimer = slowTime;
        shieldTimer = shieldTime;
    }

    /// <summary>
    /// A Lerp factor of deltaTime × 10 covers a fixed fraction of the remaining distance each
    /// frame, so panels ease in and out. Inactive panels head for (-130, -10), and countdowns run
    /// only while active.
    /// </summary>
    void Update()
    {
        if (IsFast)
        {
            fastRect.anchoredPosition = Vector2.Lerp(fastRect.anchoredPosition,
                new Vector2(30, fastY), Time.deltaTime * 10);
            FastCountDown();
        }
        else
        {
            fastRect.anchoredPosition = Vector2.Lerp(fastRect.anchoredPosition,
                new Vector2(-130, -10), Time.deltaTime * 10);
        }

        if (IsSlow)
        {
            slowRect.anchoredPosition = Vector2.Lerp(slowRect.anchoredPosition,
                new Vector2(30, slowY), Time.deltaTime * 10);
            SlowCountDown();
        }
        else
        {
            slowRect.anchoredPosition = Vector2.Lerp(slowRect.anchoredPosition,
                new Vector2(-130, -10), Time.deltaTime * 10);
        }

        if (IsShield)
        {
            shieldRect.anchoredPosition = Vector2.Lerp(shieldRect.anchoredPosition,
                new Vector2(30, shieldY), Time.deltaTime * 10);
            ShieldCountDown();
        }
        else
        {
            shieldRect.anchoredPosition = Vector2.Lerp(shieldRect.anchoredPosition,
                new Vector2(-130, -10), Time.deltaTime * 10);
        }
    }

    public void ActivateFastPow()
    {
        if (IsFast == false)
        {
            // With one panel already shown, activatedPows is 1, so fast gets -70 - 40 = -110 and
            // becomes the second slot.
            fastY = -70 + (-activatedPows * 40);
            activatedPows++;
            fastTimer = fastTime;
            IsFast = true;
            Invoke("DeactivateFastPow", fastTime);
        }
    }

    /// <summary>
    /// With one panel, nothing moves. With two, fast at -110 was the lower slot and nothing moves;
    /// otherwise fast was on top and both others move up 40. The inactive panel's Y is overwritten
    /// on its next activation. With three, the bottom slot moves nothing, the middle slot moves
    /// only the panel at -150, and the top slot moves both.
    /// </summary>
    void DeactivateFastPow()
    {
        IsFast = false;
        if (activatedPows == 1)
        {
            activatedPows--;
            return;
        }
        else if (activatedPows == 2)
        {
            if (fastY == -110)
            {
                activatedPows--;
                return;
            }
            else
            {
                slowY += 40;
                shieldY += 40;
            }
        }
        else
        {
            if (fastY == -150)
            {
                activatedPows--;
                return;
            }
            else if (fastY == -110)
            {
                if (slowY == -150)
                {
                    slowY += 40;
                }
                if (shieldY == -150)
                {
                    shieldY += 40;
                }
            }
            else if (fastY == -70)
            {
                slowY += 40;
                shieldY += 40;
            }
        }
        activatedPows--;
    }

    void FastCountDown()
    {
        fastTimer -= Time.deltaTime;
        // The slider shows the percentage of time left, so 3 seconds left of 6 gives 50.
        fastSlider.value = (fastTimer / fastTime) * 100;
    }

    public void ActivateSlowPow()
    {
        if (IsSlow == false)
        {
            slowY = -70 + (-activatedPows * 40);
            activatedPows++;
            slowTimer = slowTime;
            IsSlow = true;
            Invoke("DeactivateSlowPow", slowTime);
        }
    }

    /// <summary>
    /// Closes the gap using the same slot rules as DeactivateFastPow, with fast and shield as the
    /// other panels.
    /// </summary>
    void DeactivateSlowPow()
    {
        IsSlow = false;
        if (activatedPows == 1)
        {
            activatedPows--;
            return;
        }
        else if (activatedPows == 2)
        {
            if (slowY == -110)
            {
                activatedPows--;
                return;
            }
            else
            {
                fastY += 40;
                shieldY += 40;
            }
        }
        else
        {
            if (slowY == -150)
            {
                activatedPows--;
                return;
            }
            else if (slowY == -110)
            {
                if (fastY == -150)
                {
                    fastY += 40;
                }
                if (shieldY == -150)
                {
                    shieldY += 40;
                }
            }
            else if (slowY == -70)
            {
                fastY += 40;
                shieldY += 40;
            }
        }
        activatedPows--;
    }

    void SlowCountDown()
    {
        slowTimer -= Time.deltaTime;
        slowSlider.value = (slowTimer / slowTime) * 100;
    }

    public void ActivateShieldPow()
    {
        if (IsShield == false)
        {
            shieldY = -70 + (-activatedPows * 40);
            activatedPows++;
            shieldTimer = shieldTime;
            IsShield = true;
            Invoke("DeactivateShieldPow", shieldTime);
        }
    }

    /// <summary>
    /// Closes the gap using the same slot rules as DeactivateFastPow, with slow and fast as the
    /// other panels.
    /// </summary>
    void DeactivateShieldPow()
    {
        IsShield = false;
        if (activatedPows == 1)
        {
            activatedPows--;
            return;
        }
        else if (activatedPows == 2)
        {
            if (shieldY == -110)
            {
                activatedPows--;
                return;
            }
            else
            {
                slowY += 40;
                fastY += 40;
            }
        }
        else
        {
            if (shieldY == -150)
            {
                activatedPows--;
                return;
            }
            else if (shieldY == -110)
            {
                if (slowY == -150)
                {
                    slowY += 40;
                }
                if (fastY == -150)
                {
                    fastY += 40;
                }
            }
            else if (shieldY == -70)
            {
                slowY += 40;
                fastY += 40;
            }
        }
        activatedPows--;
    }

    void ShieldCountDown()
    {
        shieldTimer -= Time.deltaTime;
        shieldSlider.value = (shieldTimer / shieldTime) * 100;
    }
}
