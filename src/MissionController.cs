/*
 * Drives one mission card on the missions board. SetMission stores a Mission and calls UpdateUI,
 * which sets the title, the unread marker, the first-show animation, the day or night button
 * state, primary styling and button visibility. It then calls CreateUI to fill the requirement
 * text, icons and progress slider according to the sub type. Icon rows are spawned once per card,
 * guarded by infoCreated, while text and slider are rewritten on every refresh. The button
 * handlers call into MissionsBoardManager, MissionsManager and GlobalManager, and night cards
 * refresh again after a claim.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

public class MissionController : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI title;
    [SerializeField]
    TextMeshProUGUI[] info;
    [SerializeField]
    Transform[] imageInfoContent;
    [SerializeField]
    GameObject readMission;
    [SerializeField]
    Slider progress;
    [SerializeField]
    Button addButton;
    [SerializeField]
    Button doButton;

    [SerializeField]
    TextMeshProUGUI buttonText;
    [SerializeField]
    TextMeshProUGUI addText;
    [SerializeField]
    TextMeshProUGUI doText;
    [SerializeField]
    TextMeshProUGUI completedText;

    public Mission mission { get; private set; }

    [Header("Primary Mission")]
    [SerializeField]
    Sprite primaryMissionSprite;
    [SerializeField]
    UnityEngine.Material titleMaterial;

    /// <summary>
    /// Set once requirement icons exist, so later refreshes of the same card rewrite text and
    /// slider without adding duplicate icons.
    /// </summary>
    bool infoCreated = false;

    public void SetMission(Mission miss)
    {
        mission = miss;
        UpdateUI();
    }

    void UpdateUI()
    {
        title.text = mission.title.ToString();

        readMission.SetActive(!mission.read);
        // The Enter animation plays only for a mission not yet marked created, and Created is then
        // called on it.
        if (!mission.created)
        {
            GetComponent<Animator>().SetTrigger("Enter");
            mission.Created();
        }

        if (mission.journey == Mission.Journey.Day)
            UpdateDayInfo();
        else if (mission.journey == Mission.Journey.Night)
            UpdateNightInfo();

        // Primary missions swap the sprite on the first Image found on this object or its
        // children, and they restyle the title, the add label and every info line with the title
        // material.
        if(mission.type == Mission.Type.Primary)
        {
            GetComponentInChildren<Image>().sprite = primaryMissionSprite;

            title.fontSharedMaterial = titleMaterial;
            title.characterSpacing = 2.3f;


            addText.fontSharedMaterial = titleMaterial;
            addText.fontStyle = FontStyles.Bold;

            for (int i = 0; i < info.Length; i++)
            {
                info[i].fontSharedMaterial = titleMaterial;
                info[i].fontStyle = FontStyles.Bold;
            }

        }

        // Uncompleted night missions show the add button and its label, and uncompleted day
        // missions show the do button. Completed missions show only the completed text.
        completedText.gameObject.SetActive(mission.completed);
        addButton.gameObject.SetActive(mission.journey == Mission.Journey.Night && !mission.completed);
        doButton.gameObject.SetActive(mission.journey == Mission.Journey.Day && !mission.completed);
        addText.enabled = mission.journey == Mission.Journey.Night && !mission.completed;
        // Cleared before CreateUI so sub types that set no add label, such as Boss and Repair,
        // show none.
        addText.text = string.Empty;

        CreateUI();
    }

    void UpdateDayInfo()
    {
        // The selected mission reads Doing and is disabled while unfinished, and Done once
        // completed. Any other mission reads Start.
        if (mission == GlobalManager.Instance.missionSelected)
        {
            if (!mission.completed)
            {
                doButton.interactable = false;
                doText.text = "Doing";
            }
            else
                doText.text = "Done";
        }
        else
        {
            doText.text = "Start";
        }
    }

    void UpdateNightInfo()
    {
        buttonText.text = "+";
    }

    void CreateUI()
    {
        // Cleared on each refresh, since only weapon missions with common requirements and war
        // missions write the second line.
        info[1].text = string.Empty;

        // Each builder casts mission.requirements with as to the class for its sub type, so a
        // mismatch yields null and throws on first access. Unlisted sub types leave text, icons
        // and slider as they were.
        switch (mission.subType)
        {
            case Mission.SubType.Weapon: CreateWeaponMissionUI(); break;
            case Mission.SubType.Boss: CreateBossMissionUI(); break;
            case Mission.SubType.War: CreateWarMissionUI(); break;
            case Mission.SubType.Gold: CreateGoldMissionUI(); break;
            case Mission.SubType.Repair: CreateRepairMissionUI(); break;

            default: break;
        }

    }

    void CreateWeaponMissionUI()
    {
        addText.text = "Add Weapons";

        WeaponRequirements wr = mission.requirements as WeaponRequirements;

        info[0].text = "Requires: ";

        // Common progress goes on the first line and rare progress on the second when both are
        // required. With only rare required, rare takes the first line. Example: 1 of 3 common and
        // 0 of 2 rare give Requires: 1/3 and 0/2.
        if (wr.commonTotal > 0)
        {
            info[0].text += wr.commonMade + "/" + wr.commonTotal;

            info[1].text = wr.rareTotal > 0 ? wr.rareMade + "/" + wr.rareTotal : string.Empty;
        }
        else if(wr.rareTotal > 0)
        {
            info[0].text += wr.rareMade + "/" + wr.rareTotal;
        }

        if (!infoCreated)
        {
            // One icon is spawned per matching weapon of the last phase material, sized 27 by 44.7
            // and with raycastTarget off so it catches no clicks.
            Material lastMaterial = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();
            // Picks common weapons when common weapons are required, else rare, else legendary; the
            // second row below lists rare types only when both are required.
            var weaponTypes = from weapon in lastMaterial.weapons
                              where weapon.rarity == (wr.commonTotal > 0 ? Weapon.Rarity.Common : (wr.rareTotal > 0 ? Weapon.Rarity.Rare : Weapon.Rarity.Legendary))
                              select weapon.type;
            GameObject imageObject = ObjectLoader.LoadOtherObject("Image");

            foreach (Weapon.Type type in weaponTypes)
            {
                GameObject imageInfo = Instantiate(imageObject, imageInfoContent[0], false);
                imageInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(27, 44.7f);
                imageInfo.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("b_" + type);
                imageInfo.GetComponent<Image>().raycastTarget = false;

                // Set inside the loop, so if no weapon matches the flag stays false and the next
                // refresh tries again.
                infoCreated = true;
            }

            if(wr.commonTotal > 0 && wr.rareTotal > 0)
            {
                weaponTypes = from weapon in lastMaterial.weapons
                                   where weapon.rarity == Weapon.Rarity.Rare
                                   select weapon.type;
                foreach (Weapon.Type type in weaponTypes)
                {
                    GameObject imageInfo = Instantiate(imageObject, imageInfoContent[1], false);
                    imageInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(27, 44.7f);
                    imageInfo.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("b_" + type);
                    imageInfo.GetComponent<Image>().raycastTarget = false;

                    infoCreated = true;
                }
            }
        }

        progress.maxValue = wr.totalWeapons;
        progress.value = wr.weaponsMade;
    }

    void CreateBossMissionUI()
    {
        BossRequirements br = mission.requirements as BossRequirements;
        // A non-positive achieved time shows as a dash. Example: with timeToBeMade 60,
        // timeAchieved 0 gives -/60 secs and an empty slider, and 45 gives 45/60 secs and a full
        // slider. A time of 70 gives 70/60 secs with an empty slider.
        string timeAchieved = br.timeAchieved > 0 ? br.timeAchieved.ToString() : "-";

        info[0].text = "Requires: " + timeAchieved + "/" + br.timeToBeMade.ToString() + " secs";

        progress.maxValue = br.timeToBeMade;
        progress.value = br.timeAchieved <= br.timeToBeMade && br.timeAchieved > 0 ? br.timeToBeMade : 0;
    }

    void CreateWarMissionUI()
    {
        addText.text = "Add Gold/ Weapons";

        WarRequirements wr = mission.requirements as WarRequirements;

        info[0].text = "Requires: " + wr.weaponsDonated + "/" + wr.weaponsToDonate;
        info[1].text = ValdaTro.NumberFormat.AdjustNumber(wr.goldDonated) + "/" + ValdaTro.NumberFormat.AdjustNumber(wr.goldToDonate);

        // Row 0 gets one icon per common or rare weapon of the last phase material, and row 1 gets
        // a single coin icon. Here the flag is set even when no weapon matches.
        if (!infoCreated)
        {
            Material lastMaterial = GlobalManager.Instance.materialsInfo.GetLastPhaseMaterial();
            var weaponTypes = from weapon in lastMaterial.weapons
                              where weapon.rarity == Weapon.Rarity.Common || weapon.rarity == Weapon.Rarity.Rare
                              select weapon.type;

            GameObject imageObject = ObjectLoader.LoadOtherObject("Image");
            foreach (Weapon.Type type in weaponTypes)
            {
                GameObject imageInfo = Instantiate(imageObject, imageInfoContent[0], false);
                imageInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(27, 44.7f);
                imageInfo.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("b_" + type);
                imageInfo.GetComponent<Image>().raycastTarget = false;
            }

            GameObject coinImage = Instantiate(imageObject, imageInfoContent[1], false);
            coinImage.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
            coinImage.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("moneda");
            coinImage.GetComponent<Image>().raycastTarget = false;

            infoCreated = true;
        }


        // The weapon ratio is computed in float: 2 of 4 weapons donated adds 0.5, and with all
        // gold donated as well the slider reads 1.5 of 2.
        progress.maxValue = 2;
        // Each half contributes up to 1, so maxValue 2 means both done.
        progress.value = ((float)wr.weaponsDonated / wr.weaponsToDonate) + (wr.goldDonated / wr.goldToDonate);
    }

    void CreateGoldMissionUI()
    {
        addText.text = "Add Gold";

        GoldRequirements gr = mission.requirements as GoldRequirements;

        // Night and day gold missions both show gold earned over gold to donate and fill the
        // slider with gold earned. Other journeys leave both unchanged.
        if (mission.journey == Mission.Journey.Night)
        {
            info[0].text = "Requires: " + ValdaTro.NumberFormat.AdjustNumber(gr.goldEarned) + "/" + ValdaTro.NumberFormat.AdjustNumber(gr.goldToDonate);

            progress.maxValue = gr.goldToDonate;
            progress.value = gr.goldEarned;
        }
        else if (mission.journey == Mission.Journey.Day)
        {
            info[0].text = "Requires: " + ValdaTro.NumberFormat.AdjustNumber(gr.goldEarned) + "/" + ValdaTro.NumberFormat.AdjustNumber(gr.goldToDonate);

            progress.maxValue = gr.goldToDonate;
            progress.value = gr.goldEarned;
        }

        if (!infoCreated)
        {
            GameObject imageObject = ObjectLoader.LoadOtherObject("Image");

            GameObject imageInfo = Instantiate(imageObject, imageInfoContent[0], false);
            imageInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
            imageInfo.GetComponent<Image>().sprite = ObjectLoader.LoadSprite("moneda");
            imageInfo.GetComponent<Image>().raycastTarget = false;

            infoCreated = true;
        }
    }

    void CreateRepairMissionUI()
    {
        RepairRequirements rr = mission.requirements as RepairRequirements;

        info[0].text = "Requires: " + rr.timeToBeMade.ToString() + " secs  |  Repair weapons: " + rr.weaponsToRepair;

        // Repair progress is all or nothing: the slider is full only once the mission is
        // completed.
        progress.maxValue = 1;
        progress.value = mission.completed ? 1 : 0;
    }

    //ACTIONS
    public void ShowInfo()
    {
        readMission.SetActive(false);
        MissionsBoardManager.Instance.ShowMissionInfo(mission);
    }

    public void UpdateTimer()
    {
        // Only asks the board to remove this card; no timer state is touched here.
        MissionsBoardManager.Instance.RemoveMissionUI(this);
    }

    public void AddRequirement()
    {
        // The completed text's transform is passed as the coin spawn point before claiming. When
        // ClaimMissionReward returns true, Destroy plays and the add button loses its listeners so
        // further clicks do nothing. The card then refreshes, plays Warehouse and notifies the
        // board.
        if (mission.journey == Mission.Journey.Night)
        {
            MissionsBoardManager.Instance.SetCoinsSpawnPoint(completedText.transform);

            if (MissionsManager.Instance.ClaimMissionReward(mission))
            {
                GetComponent<Animator>().SetTrigger("Destroy");
                addButton.onClick.RemoveAllListeners();
            }

            UpdateUI();
            AudioManager.Instance.Play("Warehouse");
            MissionsBoardManager.Instance.ChangesWhereMade();
        }
        else if(mission.journey == Mission.Journey.Day)
        {
            // An uncompleted day mission is started and copied into the global selected mission
            // rather than replacing it, and then GamePanel is loaded. Completed day missions do
            // nothing.
            if (!mission.completed)
            {
                mission.Start();
                GlobalManager.Instance.missionSelected.Copy(mission);
                ObjectLoader.Instance.LoadSceneObject("GamePanel");
            }
        }
    }
}
