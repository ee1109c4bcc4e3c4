/*
 * Tracks the heat of a piece being forged: SetHealth resets it to zero, Healing adds heat on each
 * hit once CanBeForged has been called, and Update lets it drain after a pause. Every change is
 * mirrored in the glow image's opacity and sent to GameManager.UpdateLife.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialController : MonoBehaviour
{
    private float healthLoseSecond;
    private float timeToWait;
    private float timePassed;
	private Image moltenImage;
    [SerializeField] GameObject sparksParticles;
    public float maxHealth { get; private set; }
    public float health { get; private set; }
    private Animation animMaterial;
    private bool canBeForged = false;

    private void Start()
    {
        animMaterial = GetComponent<Animation>();
        if (moltenImage == null)
        {
            moltenImage = transform.Find("Incandescente").GetComponent<Image>();
        }

        UpdateMoltenImage();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // While this flag is set, both the idle timer and the drain are frozen.
        if (Blocker.stopSmashAndExtasis) return;

        timePassed += Time.deltaTime;
        // Drain starts only after timeToWait seconds without a hit, since Healing resets
        // timePassed. With healthLoss 10, the piece then loses 10 per second, clamped at 0.
        if (timePassed > timeToWait)
        {
            health -= healthLoseSecond * Time.deltaTime;
            if (health < 0) health = 0;
            UpdateMoltenImage();
        }
	}

	public void SetHealth(float h, float healthLoss, float timeToWait)
    {
		health = 0;
        maxHealth = h;
        timePassed = 0;
        canBeForged = false;
        healthLoseSecond = healthLoss;
        this.timeToWait = timeToWait;
        UpdateMoltenImage();
	}

    public bool Healing(float amount)
    {
        if (!canBeForged) return false;

		health += amount;
        if (animMaterial != null)
        {
            if (!animMaterial.IsPlaying("spawnMaterial"))
                animMaterial.Play("smash");
        }
        UpdateMoltenImage();
        timePassed = 0;
        // True tells the caller the piece has reached or passed maxHealth.
        if (health >= maxHealth)
            return true;
        else
            return false;
	}

    public void CreateSparks()
    {
		if (sparksParticles == null) return;

        GameObject sparks = Instantiate(sparksParticles, transform, false);
        Destroy(sparks, 3.0f);
	}

    void UpdateMoltenImage()
    {
        if (moltenImage == null) return;

        var color = moltenImage.color;
        // Opacity is the heat fraction: 30 of 120 gives 0.25.
        color.a = health / maxHealth;
        moltenImage.color = color;
        GameManager.Instance.UpdateLife(health);
	}

    public void CanBeForged()
    {
        canBeForged = true;
    }
}
