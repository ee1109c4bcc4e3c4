/*
 * Keeps a stored-weapon inventory and its UI. WeaponsCount holds, for each of eleven weapon types,
 * a count and the gold summed over those weapons, and converts to and from index-ordered arrays.
 * Warehouse wraps it: each add or removal updates the counts, then UpdateWeaponText refreshes that
 * type's row and the capacity bar. CreateTexts rebuilds the rows from the last phase material, and
 * only unlocked weapons get a live counter. Capacity starts at zero and comes only from blacksmith
 * passives in UpdateUI, so CanAddWeapon is false until UpdateUI has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ValdaTro;

public class Warehouse : MonoBehaviour 
{
	/// <summary>
	/// Each count field pairs with the gold field of the same type; the gold is a running total for
	/// that type, not a per-weapon price.
	/// </summary>
	[Serializable]
	public class WeaponsCount
	{
		public int swords		= 0;
		public int axes			= 0;
		public int bows			= 0;
		public int shields		= 0;
		public int maces		= 0;
		public int spears		= 0;
		public int daggers		= 0;
		public int crosiers		= 0;
		public int staffs		= 0;
		public int scythes		= 0;
		public int glaives		= 0;

		public float goldSwords		= 0;
		public float goldAxes		= 0;
		public float goldBows		= 0;
		public float goldShields	= 0;
		public float goldMaces		= 0;
		public float goldSpears		= 0;
		public float goldDaggers	= 0;
		public float goldCrosiers	= 0;
		public float goldStaffs		= 0;
		public float goldScythes	= 0;
		public float goldGlaives	= 0;

		/// <summary>
		/// Constructs with all twenty-two fields at zero.
		/// </summary>
		public WeaponsCount() 
		{
			ResetValues();
		}

		/// <summary>
		/// Sums gold across all types, for example 40 in swords and 25 in bows gives 65.
		/// </summary>
		public float GetPotentialGold() 
		{
			return goldSwords + goldAxes + goldBows + goldShields + goldMaces + goldSpears + goldDaggers + goldCrosiers + goldStaffs + goldScythes + goldGlaives;
		}

		public int GetTotalWeapons()
		{
			return swords + axes + bows + shields + maces + spears + daggers + crosiers + staffs + scythes + glaives;
		}

		public void ResetValues() 
		{
			swords = axes = bows = shields = maces = spears = daggers = crosiers = staffs = scythes = glaives = 0;
			goldSwords = goldAxes = goldBows = goldShields = goldMaces = goldSpears = goldDaggers = goldCrosiers = goldStaffs = goldScythes = goldGlaives = 0;
		}
		
		/// <summary>
		/// Array order is swords, axes, bows, shields, maces, spears, daggers, crosiers, staffs,
		/// scythes, glaives; missing trailing entries become 0 and entries past index 10 are
		/// ignored.
		/// </summary>
		public void SetWeaponsData(int[] weapons)
		{
			swords		= weapons.Length > 0	? weapons[0]	: 0;
			axes		= weapons.Length > 1	? weapons[1]	: 0;
			bows		= weapons.Length > 2	? weapons[2]	: 0;
			shields		= weapons.Length > 3	? weapons[3]	: 0;
			maces		= weapons.Length > 4	? weapons[4]	: 0;
			spears		= weapons.Length > 5	? weapons[5]	: 0;
			daggers		= weapons.Length > 6	? weapons[6]	: 0;
			crosiers	= weapons.Length > 7	? weapons[7]	: 0;
			staffs		= weapons.Length > 8	? weapons[8]	: 0;
			scythes		= weapons.Length > 9	? weapons[9]	: 0;
			glaives		= weapons.Length > 10	? weapons[10]	: 0;
		}

		/// <summary>
		/// Same index order and padding rules as SetWeaponsData, applied to the gold totals.
		/// </summary>
		public void SetWeaponsGoldData(float[] weaponsGold)
		{
			goldSwords		= weaponsGold.Length > 0	? weaponsGold[0]	: 0;
			goldAxes		= weaponsGold.Length > 1	? weaponsGold[1]	: 0;
			goldBows		= weaponsGold.Length > 2	? weaponsGold[2]	: 0;
			goldShields		= weaponsGold.Length > 3	? weaponsGold[3]	: 0;
			goldMaces		= weaponsGold.Length > 4	? weaponsGold[4]	: 0;
			goldSpears		= weaponsGold.Length > 5	? weaponsGold[5]	: 0;
			goldDaggers		= weaponsGold.Length > 6	? weaponsGold[6]	: 0;
			goldCrosiers	= weaponsGold.Length > 7	? weaponsGold[7]	: 0;
			goldStaffs		= weaponsGold.Length > 8	? weaponsGold[8]	: 0;
			goldScythes		= weaponsGold.Length > 9	? weaponsGold[9]	: 0;
			goldGlaives		= weaponsGold.Length > 10	? weaponsGold[10]	: 0;
		}

		/// <summary>
		/// Produces the same eleven-entry order that SetWeaponsData reads, so the two round-trip.
		/// </summary>
		public int[] GetWeaponsData()
		{
			return new int[] { swords, axes, bows, shields, maces, spears, daggers, crosiers, staffs, scythes, glaives };
		}

		public float[] GetWeaponsGoldData()
		{
			return new float[] { goldSwords, goldAxes, goldBows, goldShields, goldMaces, goldSpears, goldDaggers, goldCrosiers, goldStaffs, goldScythes, goldGlaives };
		}

		/// <summary>
		/// Removes gold in proportion to the average per weapon, rounded to a whole value. Example:
		/// 100 gold over 3 swords, removing 2, takes Round(66.67) = 67, leaving 33 gold and 1
		/// sword. A zero amount returns before any division.
		/// </summary>
		public void RemoveWeapons(int amount, Weapon.Type type)
		{
			if (amount == 0)
				return;

			switch (type)
			{
				case Weapon.Type.Sword:
					goldSwords -= Mathf.Round(goldSwords / swords * amount);
					swords -= amount;
					break;
				case Weapon.Type.Axe:
					goldAxes -= Mathf.Round(goldAxes / axes * amount);
					axes -= amount;
					break;
				case Weapon.Type.Bow:
					goldBows -= Mathf.Round(goldBows / bows * amount);
					bows -= amount;
					break;
				case Weapon.Type.Shield:
					goldShields -= Mathf.Round(goldShields / shields * amount);
					shields -= amount;
					break;
				case Weapon.Type.Mace:
					goldMaces -= Mathf.Round(goldMaces / maces * amount);
					maces -= amount;
					break;
				case Weapon.Type.Spear:
					goldSpears -= Mathf.Round(goldSpears / spears * amount);
					spears -= amount;
					break;
				case Weapon.Type.Dagger:
					goldDaggers -= Mathf.Round(goldDaggers / daggers * amount);
					daggers -= amount;
					break;
				case Weapon.Type.Crosier:
					goldCrosiers -= Mathf.Round(goldCrosiers / crosiers * amount);
					crosiers -= amount;
					break;
				case Weapon.Type.Staff:
					goldStaffs -= Mathf.Round(goldStaffs / staffs * amount);
					staffs -= amount;
					break;
				case Weapon.Type.Scythe:
					goldScythes -= Mathf.Round(goldScythes / scythes * amount);
					scythes -= amount;
					break;
				case Weapon.Type.Glaive:
					goldGlaives -= Mathf.Round(goldGlaives / glaives * amount);
					glaives -= amount;
					break;

			}
		}

		/// <summary>
		/// Each call stores exactly one weapon and adds its gold to that type's total; a type not
		/// listed in the switch changes nothing.
		/// </summary>
		public void AddWeapon(Weapon.Type type, float gold)
		{
			switch (type)
			{
				case Weapon.Type.Sword:
					swords++;
					goldSwords += gold;
					break;
				case Weapon.Type.Axe:
					axes++;
					goldAxes += gold;
					break;
				case Weapon.Type.Bow:
					bows++;
					goldBows += gold;
					break;
				case Weapon.Type.Shield:
					shields++;
					goldShields += gold;
					break;
				case Weapon.Type.Mace:
					maces++;
					goldMaces += gold;
					break;
				case Weapon.Type.Spear:
					spears++;
					goldSpears += gold;
					break;
				case Weapon.Type.Dagger:
					daggers++;
					goldDaggers += gold;
					break;
				case Weapon.Type.Crosier:
					crosiers++;
					goldCrosiers += gold;
					break;
				case Weapon.Type.Staff:
					staffs++;
					goldStaffs += gold;
					break;
				case Weapon.Type.Scythe:
					scythes++;
					goldScythes += gold;
					break;
				case Weapon.Type.Glaive:
					glaives++;
					goldGlaives += gold;
					break;
			}
		}

		/// <summary>
		/// Returns 0 for a type the switch does not handle.
		/// </summary>
		public int GetWeaponValue(Weapon.Type type)
		{
			int weapons = 0;

			switch (type)
			{
				case Weapon.Type.Sword:
					weapons = swords;
					break;
				case Weapon.Type.Axe:
					weapons = axes;
					break;
				case Weapon.Type.Bow:
					weapons = bows;
					break;
				case Weapon.Type.Shield:
					weapons = shields;
					break;
				case Weapon.Type.Mace:
					weapons = maces;
					break;
				case Weapon.Type.Spear:
					weapons = spears;
					break;
				case Weapon.Type.Dagger:
					weapons = daggers;
					break;
				case Weapon.Type.Crosier:
					weapons = crosiers;
					break;
				case Weapon.Type.Staff:
					weapons = staffs;
					break;
				case Weapon.Type.Scythe:
					weapons = scythes;
					break;
				case Weapon.Type.Glaive:
					weapons = glaives;
					break;
			}

			return weapons;
		}

		/// <summary>
		/// Returns the summed gold for the type, or 0 if the switch does not handle it.
		/// </summary>
		public float GetGoldWeaponValue(Weapon.Type type)
		{
			float weaponGold = 0;

			switch (type)
			{
				case Weapon.Type.Sword:
					weaponGold = goldSwords;
					break;
				case Weapon.Type.Axe:
					weaponGold = goldAxes;
					break;
				case Weapon.Type.Bow:
					weaponGold = goldBows;
					break;
				case Weapon.Type.Shield:
					weaponGold = goldShields;
					break;
				case Weapon.Type.Mace:
					weaponGold = goldMaces;
					break;
				case Weapon.Type.Spear:
					weaponGold = goldSpears;
					break;
				case Weapon.Type.Dagger:
					weaponGold = goldDaggers;
					break;
				case Weapon.Type.Crosier:
					weaponGold = goldCrosiers;
					break;
				case Weapon.Type.Staff:
					weaponGold = goldStaffs;
					break;
				case Weapon.Type.Scythe:
					weaponGold = goldScythes;
					break;
				case Weapon.Type.Glaive:
					weaponGold = goldGlaives;
					break;
			}

			return weaponGold;
		}
	}

	[Header("UI")]
	[SerializeField] private Transform content = null;
	[SerializeField] private GameObject prefab = null;
	[SerializeField] private Image warehouseButton = null;
	[SerializeField] private Sprite activeSprite = null;
	[SerializeField] private Sprite deactiveSprite = null;

	[Header("Capacity")]
	[SerializeField] private Slider capacitySlider = null;
	[SerializeField] private Image capacityImage = null;
	[SerializeField, ColorUsage(true)] private Color normalCapacityColor = new Color();
	[SerializeField, ColorUsage(true)] private Color fullCapacityColor = new Color();

	[Header("Animator")]
	[SerializeField] private Animator anim = null;

	[Header("Canvas Group")]
	[SerializeField] private CanvasGroup cg = null;

	/// <summary>
	/// Maps only unlocked weapon types to their row's count label; UpdateWeaponText uses membership
	/// here to skip locked or absent types.
	/// </summary>
	private Dictionary<Weapon.Type, TextMeshProUGUI> weaponsTexts = new Dictionary<Weapon.Type, TextMeshProUGUI>();
	private WeaponsCount weaponsCount = new WeaponsCount();

	/// <summary>
	/// Stays 0 until UpdateUI runs the passives, so CanAddWeapon refuses everything before that.
	/// </summary>
	private int capacity = 0;

	private bool _active = false;
	/// <summary>
	/// Setting it also swaps the warehouse button sprite, so the button matches the flag.
	/// </summary>
	public bool active 
	{
		get { return _active; }
		private set 
		{
			_active = value;
			warehouseButton.sprite = _active ? activeSprite : deactiveSprite; 
		}
	}
	
	private bool _opened = false;
	/// <summary>
	/// Drives the animator's opened bool on every set.
	/// </summary>
	public bool opened
	{
		get { return _opened; }
		set
		{
			_opened = value;
			anim.SetBool("opened", _opened);
		}
	}

	public bool hided { get; private set; }
	
	private void Start()
	{
		// Activamos o desactivamos el almacén
		hided = active = false;
		
		// Esto es solo para comodidad del programador, ya que a una Scriptable Object le suelen quedar los datos cuando los modificas desde el editor
		weaponsCount = GlobalManager.Instance.weaponsCounter;

		// Rows are built after the counter is taken from GlobalManager, so the first labels show
		// its counts.
		CreateTexts();
	}

	public void ActivateOrDeactivate()
	{
		// Turning off always succeeds; turning on only works when the selected material equals the
		// current phase, otherwise it stays off. Becoming active rebuilds the rows.
		active = !active && GlobalManager.Instance.materialSelected == GlobalManager.Instance.phase;
		
		if (active)
			CreateTexts();
	}

	public void Hide()
	{
		// The guard makes repeated Hide calls no-ops; Show mirrors it.
		if (hided)
			return;
		
		// Desactivo la CG para que no puedas interactuar con el Almacén y además lo ocultas
		cg.alpha = 0;
		cg.interactable = false;
		cg.blocksRaycasts = false;
		hided = true;
	}

	public void Show()
	{
		if (!hided)
			return;
		
		// Activo la CG para que puedas interactuar con el Almacén y además lo muestras
		cg.alpha = 1;
		cg.interactable = true;
		cg.blocksRaycasts = true;
		hided = false;
	}

	public void CreateTexts()
	{
		// Limpiamos el Diccionario y borramos todos los Items del Almacén
		weaponsTexts.Clear();
		// Destroy takes effect at the end of the frame, so childCount stays stable and indexing
		// through the children reaches every one.
		for (int i = 0; i < content.childCount; i++)
		{
			Destroy(content.GetChild(i).gameObject);
		}

		// Obtenemos el Material de la Fase pasada y además añadimos al almacén las armas de la misma con las Rarezas correspondientes a las descubiertas en el Herrero
		Material material = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();

		// Añadimos las Armas Comunes
		List<Weapon> commonWeapon = material.weapons.FindAll(x => x.rarity == Weapon.Rarity.Common);
		// Common weapons are listed before rare ones; weapons of any other rarity get no row.
		foreach(Weapon w in commonWeapon)
		{
			CreateText(w);
		}

		// Añadimos las Armas Raras
		List<Weapon> rareWeapon = material.weapons.FindAll(x => x.rarity == Weapon.Rarity.Rare);
		foreach (Weapon w in rareWeapon)
		{
			CreateText(w);
		}
	}

	private void CreateText(Weapon w)
	{
		// Creamos el Item
		GameObject g = Instantiate(prefab, content, false);

		// Cambiamos la imagen del Item
		Sprite s = ObjectLoader.LoadSprite("b_" + w.type.ToString());
		// The sprite is loaded by a name built from the type, so a sword looks for b_Sword; if
		// nothing loads, the prefab's sprite stays.
		if (s != null)
			g.GetComponentInChildren<Image>().sprite = s;
		
		// Only unlocked weapons are registered; if two rows share a type, the later one owns the
		// label.
		if (w.unlocked)
		{
			// Le ponemos a la Diccionario el TextMeshPro que tiene la cantidad de armas sobre el tipo de arma
			weaponsTexts[w.type] = g.GetComponentInChildren<TextMeshProUGUI>();
		}
		else
		{
			// Otorgamos el tono negro a la imagen y el texto "???"
			g.GetComponentInChildren<Image>().color = Color.black;
			// Locked rows get no label entry, so later count updates never touch them.
			g.GetComponentInChildren<TextMeshProUGUI>().text = "???";
		}

		// Actualizamos el TextMeshPro
		if (w.unlocked)
			UpdateWeaponText(w.type);
	}

	/// <summary>
	/// Writes the current count, fires NewWeapon on the Animator of the label's parent, then
	/// refreshes the capacity bar; unregistered types return before any of this.
	/// </summary>
	private void UpdateWeaponText(Weapon.Type weapon)
	{
		// Primero de todo comprobamos que tenemos el arma validada en el Diccionario
		if (!weaponsTexts.ContainsKey(weapon))
			return;

		// Actualizamos el Texto del arma
		weaponsTexts[weapon].text = weaponsCount.GetWeaponValue(weapon).ToString();
		
		// Activamos la Animación de spawn de esta arma
		weaponsTexts[weapon].transform.parent.gameObject.GetComponent<Animator>().SetTrigger("NewWeapon");

		// Actualizamos la Capacidad del Almacén en tiempo real
		UpdateCapacityUI();
	}

	public void UpdateUI()
	{
		// Actualizamos la Capacidad del Almacén
		foreach ( Passive passive in GlobalManager.Instance.blacksmith.passives)
		{
			// Each passive receives capacity by reference and may change it; the loop starts from
			// the current value, not from zero.
			passive.UpdateWarehousePassives(ref capacity);
		}
		capacitySlider.maxValue = capacity;

		// Actualizamos la Capacidad del Almacén en tiempo real
		UpdateCapacityUI();
	}

	/// <summary>
	/// Marks the bar full once the total reaches capacity: with capacity 20, 19 weapons shows the
	/// normal color and 20 the full one.
	/// </summary>
	private void UpdateCapacityUI()
	{
		// Actualizamos el UI de la capacidad del Almacén
		capacitySlider.value = weaponsCount.GetTotalWeapons();
		
		// Actualizamos el Color de la capacidad del Almacén
		capacityImage.color = weaponsCount.GetTotalWeapons() >= capacity ? fullCapacityColor : normalCapacityColor;
	}

	public float GetPotentialGold()
	{
		return weaponsCount.GetPotentialGold();
	}

	public int GetTotalWeapons()
	{
		return weaponsCount.GetTotalWeapons();
	}

	/// <summary>
	/// Clears all counts and gold, then refreshes every type; types without a registered row are
	/// skipped inside UpdateWeaponText. Passing false keeps the warehouse active.
	/// </summary>
	public void ResetValues(bool deactivate = true)
	{
		// Desactivamos si es posible el Almacén
		if (deactivate)
			active = false;

		// Reseteamos las Armas del Almacén
		weaponsCount.ResetValues();
		UpdateWeaponText(Weapon.Type.Axe);
		UpdateWeaponText(Weapon.Type.Bow);
		UpdateWeaponText(Weapon.Type.Mace);
		UpdateWeaponText(Weapon.Type.Shield);
		UpdateWeaponText(Weapon.Type.Spear);
		UpdateWeaponText(Weapon.Type.Sword);
		UpdateWeaponText(Weapon.Type.Dagger);
		UpdateWeaponText(Weapon.Type.Crosier);
		UpdateWeaponText(Weapon.Type.Staff);
		UpdateWeaponText(Weapon.Type.Scythe);
		UpdateWeaponText(Weapon.Type.Glaive);
	}

	public void RemoveWeapons(int amount, Weapon.Type type)
	{
		// Eliminamos las Armas
		weaponsCount.RemoveWeapons(amount, type);
		// Refreshes the row so the lowered count and the capacity bar show at once.
		UpdateWeaponText(type);
	}

	public bool CanAddWeapon()
	{
		// Strictly less than capacity, so with capacity 20 a weapon can be added while 19 are
		// stored, and the twentieth is the last accepted.
		return weaponsCount.GetTotalWeapons() < capacity;
	}

	public void AddWeapon(Weapon.Type type, float gold)
	{
		// Adds without checking capacity, because CanAddWeapon is a separate query. Plays the
		// Warehouse sound before updating.
		AudioManager.Instance.Play("Warehouse", false, false);
		weaponsCount.AddWeapon(type, gold);
		UpdateWeaponText(type);
	}

	public int GetWeaponValue(Weapon.Type type)
	{
		return weaponsCount.GetWeaponValue(type);
	}

	public float GetGoldWeaponValue(Weapon.Type type)
	{
		return weaponsCount.GetGoldWeaponValue(type);
	}
}
