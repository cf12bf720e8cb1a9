/*
 * One arm of the player: while it is selected and ready it aims at the mouse and shows its aim
 * marker, and Fire launches a Missile that the tentacle's IK end follows. Firing disables this
 * component, which marks the tentacle busy for Player and Select. EndCooldown re-enables it,
 * either straight after a hit or once TentacleCooldown runs out after a miss. Colour shows the
 * state: original when selected, darkened when not, half transparent while cooling down.
 */
using UnityEngine;

public class Tentacle : MonoBehaviour
{
    [SerializeField] private Player player;
    [SerializeField] private GameObject missile;
    [SerializeField] private float range;
    [SerializeField] private TentacleIK tentaceIK;
    [SerializeField] private Renderer rend;
    [SerializeField] private GameObject aim;
    [SerializeField] private float pitchDelta;

    // Ref
    private AudioSource audioSource;
    private TentacleLooking looking;
    private TentacleCooldown cooldown;

    // Auxiliars
    private bool isSelected;
    private float timer;
    private Color originalColor;
    private Color unselectedColor;
    private Color fadedColor;
    private int index; public int Index { get { return index; } set { index = value; } }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        looking = GetComponent<TentacleLooking>();
        cooldown = GetComponent<TentacleCooldown>();
        // Cooldown starts switched off; enabling it later begins the countdown.
        cooldown.enabled = false;

        originalColor = rend.material.color;
        unselectedColor = originalColor;
        // Darkens each channel by 0.5, clamped at zero; for example 0.8 becomes 0.3.
        unselectedColor.r = Mathf.Clamp01(unselectedColor.r - 0.5f);
        unselectedColor.g = Mathf.Clamp01(unselectedColor.g - 0.5f);
        unselectedColor.b = Mathf.Clamp01(unselectedColor.b - 0.5f);

        fadedColor = originalColor;
        fadedColor.a = 0.5f;
    }

    /// <summary>
    /// Unity still sends trigger messages to a disabled component, so this catches the missile
    /// while the tentacle is disabled after firing. Only its own missile, on the way back, counts.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        Missile m = collision.gameObject.GetComponent<Missile>();
        
        if (m != null && m.Reversed && m.Tentacle == this)
        {
            if (!m.HitEnemy)
            {
                StartCooldown();
            }
            else
            {
                EndCooldown();
            }

            m.Die();
        }
    }

    public void Select(bool selected)
    {
        if (!enabled)
        {
            return;
        }

        isSelected = selected;

        if (selected)
        {
            // While cooling down, the tentacle does not follow the mouse.
            if (!cooldown.enabled)
            {
                looking.enabled = true;
            }

            rend.material.color = originalColor;
            aim.SetActive(true);
        }
        else
        {
            looking.enabled = false;
            rend.material.color = unselectedColor;
            aim.SetActive(false);
        }
    }

    public void Fire()
    {
        if (!enabled)
        {
            return;
        }

        // Dims the tentacle and hides the aim before it is disabled, because Select does nothing
        // afterwards.
        Select(false);

        GameObject newMissile = Instantiate(missile, transform.position, transform.rotation);
        newMissile.transform.right = transform.right;
        newMissile.GetComponent<Missile>().SetMissile(range, this);

        tentaceIK.SetTarget(newMissile.transform);
        looking.enabled = false;
        enabled = false;

        PlaySoundPitchVaried();
    }

    public void StartCooldown()
    {
        cooldown.enabled = true;
        rend.material.color = fadedColor;
    }

    public void EndCooldown()
    {
        enabled = true;

        if (player.IsTentacleSelected(this))
        {
            Select(true);
        }
        else
        {
            rend.material.color = unselectedColor;
            aim.SetActive(false);
        }
    }

    private void PlaySoundPitchVaried()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        // For example, pitchDelta 0.1 gives a pitch between 0.9 and 1.1.
        audioSource.pitch = 1f + Random.Range(-pitchDelta, pitchDelta);
        audioSource.Play();
    }
}
