/*
 * A falling pickup that can be collected only after it lands. Each enable randomizes the
 * collider's vertical offset. The first collision freezes horizontal motion and rotation, and 0.3
 * s later stops gravity and velocity. Go then reports to CoinSpawner, runs the callback given to
 * SetAction and destroys the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ValdaTro;

public class PiedraController : MonoBehaviour
{
    private Action callback;
    private Rigidbody2D rb;
    private Collider2D col;
    private bool canBePicked;
    public Image icon;
    public Image iconShine;

    public float minOffset = -50;
    public float maxOffset = 50;

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (canBePicked) return;

        canBePicked = true;
        rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        Invoke("RemoveRigidBody", .3f);
    }

    private void OnEnable()
    {
        if (rb == null)
        {
            this.rb = GetComponent<Rigidbody2D>();
        }

        col = GetComponent<Collider2D>();
        // The y offset is drawn between minOffset and maxOffset, both inclusive for float
        // Random.Range.
        col.offset = new Vector2(
            col.offset.x,
            UnityEngine.Random.Range(minOffset, maxOffset));
    }

    private void RemoveRigidBody()
    {
        rb.gravityScale = 0;
        rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Public Functions for Events!
    /// </summary>
    public void SetAction(Action callback, bool isGold)
    {
        var sprite = isGold ?
            GlobalManager.Instance.skinController.GetGoldRockSprite() :
            GlobalManager.Instance.skinController.GetGemRockSprite();

        icon.sprite = iconShine.sprite = sprite;
        GetComponent<RectTransform>().sizeDelta = sprite.rect.size;
        var scale = GlobalManager.Instance.skinController.GetGoldRockScale();
        transform.localScale = new Vector3(scale, scale, 1);

        this.callback = callback;
    }

    public void Go()
    {
        if (!canBePicked)
            return;

        CoinSpawner.StoneReceived();
        // SetAction must have run first, or the null callback throws here.
        callback();
        Destroy(gameObject);
    }

}
