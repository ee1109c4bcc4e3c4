/*
 * Holds the physics and pickup state of one coin. OnEnable resets it to fall under gravity on the
 * "Moneda" layer. The first collision freezes X, stops gravity after 0.3 s and, when automatic,
 * calls Go after 2.4 s. Go switches the coin to a type-specific collection layer and enables the
 * glow. Destroy only sets hasToDestroy; it does not remove the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour {

	Rigidbody2D rb;
	Collider2D col;
	public Image resplandor;

	public float minOffset = -50;
	public float maxOffset = 50;
	public bool automatic = true;

	bool going;
	bool canBePicked;

	float _value;
	CoinType _coinType;

	public enum CoinType {Gold = 0, Gem = 1,Ticket = 2, Token = 3};

	public float value { get { return _value; } private set { _value = value; } }
	public CoinType coinType { get { return _coinType; } private set { _coinType = value;} }
	public bool hasToDestroy { get; private set; }

	/// <summary>
	/// canBePicked also marks the first hit, so later collisions do nothing until ResetCoinValues
	/// clears it.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll) {
		if (canBePicked)
			return;

		canBePicked = true;
		rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
		Invoke("RemoveRigidBody", 0.3f);
		if (automatic)
			Invoke("Go", 2.4f);
	}

	void OnEnable() 
	{
		if (rb == null)
			rb = GetComponent<Rigidbody2D>();
		
		col = GetComponent<Collider2D>();
		ResetCoinValues();

		// This runs after ResetCoinValues has zeroed the offset. coinType keeps its value from the
		// last SetAmount, and roughly a quarter of gold and token coins move to "MonedaTocon".
		col.offset = new Vector2(col.offset.x,Random.Range(minOffset,maxOffset));
		if (coinType != CoinType.Ticket && coinType != CoinType.Gem && Random.Range(0f, 100f) < 25f)
			gameObject.layer = LayerMask.NameToLayer("MonedaTocon");
	}

	public void SetAmount(float amount, CoinType coinType)
	{
		value = amount;
		this.coinType = coinType;
		hasToDestroy = false;
	}

	public void Destroy()
	{
		hasToDestroy = true;
	}

	void RemoveRigidBody() {
		rb.gravityScale = 0;
		rb.velocity = Vector2.zero;
	}

	public void Go()
	{
		Go(false);
	}
	public void Go(bool force = false)
	{
		// An unforced call proceeds only once the coin has landed or is already going. Passing
		// force skips that wait.
		if (!force && !canBePicked && !going)
			return;

		if (rb == null)
			rb = GetComponent<Rigidbody2D>();

		resplandor.enabled = true;
		rb.constraints = RigidbodyConstraints2D.FreezeRotation;
		gameObject.layer = coinType == CoinType.Gem? LayerMask.NameToLayer("RecogerGema") :
		 coinType == CoinType.Ticket? LayerMask.NameToLayer("RecogerTicket"):
		 coinType == CoinType.Token? LayerMask.NameToLayer("RecogerToken"):
		 LayerMask.NameToLayer("RecogerMoneda");
		going = true;
	}

	public void ResetCoinValues()
    {
		rb.gravityScale = 2.5f;
		resplandor.enabled = false;
		going = false;
		gameObject.layer = LayerMask.NameToLayer("Moneda");
		col.enabled = true;
		col.offset = Vector2.zero;
		canBePicked = false;
		rb.constraints = RigidbodyConstraints2D.None;
		rb.constraints = RigidbodyConstraints2D.FreezeRotation;
	}
}
