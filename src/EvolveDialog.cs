/*
 * Builds and runs the evolve dialog for one monster. Init clones the monster's model, loads its
 * possible evolutions and either builds one toggle per evolution or shows the max-evolution panel.
 * Picking a toggle calls SelectToggle, which rebuilds the material rows and enables Confirm only
 * when every requirement is met. Confirm deducts the materials, evolves and saves the monster,
 * swaps in the new model and raises OnEvolveMonster. Close clears the containers, resets isInited
 * so the next Init rebuilds, and raises OnCloseButtonClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using ExtensionMethods;

public class EvolveDialog : MonoBehaviour {
    public Transform tranMonContainer;
    public Button btnConfirm;
    public GameObject evolveUI;
    public GameObject evolveMax;
    public GameObject evolveSuccess;
    public GameObject elementToggle;
    public Transform elementContainer;
    public GameObject goMaterialReq;
    public Transform trnMaterialContainer;
    public Transform evolveContainer;
    public Transform trnEvolveMonContainer;
    public Text txtEvolveMonName;
    public Image imgEvolveMonElement;
    public GameObject evolveEffect;

    public Text txtMonName;
    public Image imgElement;
    public RectTransform rtnMonContent;
    public GameObject evolveFX;
    public Action OnCloseButtonClick;
    public Action OnEvolveMonster;
    /// <summary>
    /// Possible evolutions of targetMonster; the "index" stored on each toggle is a position in
    /// this list.
    /// </summary>
    List<MonsterType> evolveList;
    MonsterType selectedMonType;
    Monster targetMonster;
    GameObject targetMonObj;
    List<GameObject> toggleList;
    /// <summary>
    /// Makes Init do nothing until ButtonClick_Close resets it, so toggles and models are not built
    /// twice for one opening.
    /// </summary>
    bool isInited;
    /// <summary>
    /// Both templates are moved to the scene root, away from any dialog container. They are used
    /// only as sources for Instantiate, so clearing the containers never destroys them.
    /// </summary>
    void Awake() {
        this.elementToggle.transform.SetParent(null, false);
        this.goMaterialReq.transform.SetParent(null, false);
    }

    /// <summary>
    /// Only the model and toggle containers are cleared here; the material rows are cleared by the
    /// next InvalidateMaterialList call.
    /// </summary>
    public void ButtonClick_Close() {
	SoundManager.Instance.PlaySideButtonSound ();
        isInited = false;
        this.tranMonContainer.ClearChildren();
        this.elementContainer.ClearChildren();
        this.trnEvolveMonContainer.ClearChildren();
        if(OnCloseButtonClick != null) {
            OnCloseButtonClick();
        }
    }

    public void ButtonConfirm_Click() {
	SoundManager.Instance.PlaySideButtonSound ();
        // The materials come from selectedMonType, the type the monster becomes, and are taken
        // before Evolve changes the monster. Confirm is interactable only after
        // InvalidateMaterialList found enough of every item.
        DeductMaterials(selectedMonType.materialList);
        targetMonster.Evolve(selectedMonType);
        MonsterManager.Instance.CommitMonster(targetMonster);
        // The old model is destroyed, and the new one is loaded from MonsterPath after Evolve, so
        // it shows the evolved type.
        Destroy(targetMonObj);
        GameObject evolveMonObj = Instantiate(Resources.Load(targetMonster.MonsterPath)) as GameObject;
        evolveMonObj.transform.SetParent(trnEvolveMonContainer, false);
        this.txtEvolveMonName.text = targetMonster.MonsterName;
        this.imgEvolveMonElement.sprite = ElementHelper.GetElementIconSprite(targetMonster.ElementType);
        PlayEvolveAnim();

        if(OnEvolveMonster != null) {
            OnEvolveMonster();
        }

        evolveUI.SetActive(false);
        evolveSuccess.SetActive(true);
	    SoundManager.Instance.PlayEvolveSound ();

        // Elapsed time since the monster was created is stored and reported only while the stored
        // value for this monster reads 0. Once a nonzero value is stored, later evolves do not
        // report it again.
        if (PlayerPrefsManager.GetMonsterTierValue(targetMonster) == 0)
        {
            double time = GooglePlayServiceController.Instance.GetTimeDifference(DateTime.UtcNow,targetMonster.CreationTime);
            PlayerPrefsManager.SetMonsterTierValue(targetMonster,(int)time);

            print("Total evolve time: "+time+" :: TargetMonsterTier: "+targetMonster.Tier);
            GooglePlayServiceController.Instance.GATrackEvent("Duration","Evolve Tier","Tier "+targetMonster.Tier,(long)time);
        }
    }

    void DeductMaterials(ItemData[] materialList) {
        foreach(ItemData itemData in materialList) {
            ItemManager.DeductItem(ItemDatabase.GetItemType(itemData.itemTypeId), itemData.amount);
        }
    }

    void PlayEvolveAnim() {
        evolveEffect.SetActive(true);
    }

    public void Init(Monster mon, GameObject monObj) {
        if(isInited) {
            return;
        }
        isInited = true;

        this.targetMonster = mon;
        // Tier 0 and 1 use the default content position; tier 2 and up shift the content to (-180,
        // -182).
        if(mon.Tier < 2) {
            rtnMonContent.anchoredPosition = Vector2.zero;
        } else {
            rtnMonContent.anchoredPosition = new Vector2(-180, -182);
        }
        this.targetMonObj = Instantiate(Resources.Load(mon.MonsterPath)) as GameObject;
        this.targetMonObj.transform.SetParent(tranMonContainer, false);
        this.txtMonName.text = mon.MonsterName;
        this.imgElement.sprite = ElementHelper.GetElementIconSprite(mon.ElementType);

        this.evolveList = MonsterFactory.GetEvolveMonsterList(mon.TypeId);
        // An empty list means no further evolution, so the max panel replaces the selection UI and
        // InitEvolve is skipped.
        if(evolveList.Count > 0) {
            evolveUI.SetActive(true);
            evolveMax.SetActive(false);
            InitEvolve();
        } else {
            evolveUI.SetActive(false);
            evolveMax.SetActive(true);
        }

        // The success panel and effect from a previous evolve are hidden on every fresh Init.
        evolveSuccess.SetActive(false);
        evolveEffect.SetActive(false);
    }
    
    void InitEvolve() {
        // Tier 0 and 1 show toggles at normal scale. Higher tiers move the container and double
        // its scale.
        if(targetMonster.Tier < 2) {
            elementContainer.GetComponent<RectTransform>().anchoredPosition =new Vector2(0, -30);
            elementContainer.transform.localScale = new Vector3(1f, 1f, 1);
        } else {
            elementContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 112);
            elementContainer.transform.localScale = new Vector3(2f, 2f, 1);

            // Destroy takes effect at the end of the frame, so the old adjuster and the new one
            // briefly coexist; the new one carries this layout's values.
            PositionAdjuster positionAdjuster = elementContainer.GetComponent<PositionAdjuster>();
            if(positionAdjuster != null) {
                Destroy(positionAdjuster);
            }
            positionAdjuster = elementContainer.gameObject.AddComponent<PositionAdjuster>();
            positionAdjuster.orientation = Orientation.Vertical;
            positionAdjuster.pos_4_3 = 112;
            positionAdjuster.pos_16_9 = 300;
            positionAdjuster.fixedSideLength = 768;
        }

        int index = 0;
        toggleList = new List<GameObject>();
        foreach(MonsterType monType in evolveList) {
            GameObject newToggleObj = GameObject.Instantiate(this.elementToggle);
            newToggleObj.transform.SetParent(this.elementContainer, false);
            GameObject icon = newToggleObj.transform.Find("Selection/Icon").gameObject;
            if(targetMonster.Tier < 2) {
                icon.SetActive(true);
                icon.GetComponent<UnityEngine.UI.Image>().sprite = ElementHelper.GetElementIconSprite(monType.element);
            } else {
                icon.SetActive(false);
            }
            // The stored index lets OnSelect_Toggle map a clicked toggle back to its entry in
            // evolveList.
            newToggleObj.AddComponent<CustomProperties>().SetInt("index", index);
            newToggleObj.GetComponent<ToggleExt>().AddSelectListener(OnSelect_Toggle);
            Sprite silhouette = Resources.Load<Sprite>(monType.silhouettePath);
            UnityEngine.UI.Image silhouetteImg = newToggleObj.transform.Find("Selection/silhouette").GetComponent<UnityEngine.UI.Image>();
            silhouetteImg.sprite = silhouette;
            silhouetteImg.SetNativeSize();
            
            index ++;
            toggleList.Add(newToggleObj);
        }

        // The first evolution is selected in code, and the first child toggle is switched on to
        // match. This relies on the container holding only these toggles, which ButtonClick_Close
        // ensures by clearing it.
        SelectToggle(0);

        elementContainer.GetChild(0).GetComponent<Toggle>().isOn = true;
    }

    void OnSelect_Toggle(GameObject target) {
        SoundManager.Instance.PlaySideButtonSound();
        // Reads the position stored on the toggle in InitEvolve.
        int index = target.GetComponent<CustomProperties>().GetInt("index");
        SelectToggle(index);
    }

    /// <summary>
    /// Sets the chosen evolution and rebuilds its requirements; ButtonConfirm_Click later evolves
    /// into selectedMonType.
    /// </summary>
    void SelectToggle(int index) {
        selectedMonType = evolveList[index];
        InvalidateMaterialList();
    }
    
    void InvalidateMaterialList() {

        bool canEvolve = true;
        this.trnMaterialContainer.ClearChildren();
        foreach(ItemData itemData in selectedMonType.materialList) {
            ItemType itemType = ItemDatabase.GetItemType(itemData.itemTypeId);
            GameObject goMatReq = GameObject.Instantiate(this.goMaterialReq);
            goMatReq.transform.SetParent(trnMaterialContainer, false);
            goMatReq.transform.Find("RarityFrame").GetComponent<Image>().color = RarityHelper.GetRarityColor(itemType.rarity);
            Sprite materialImage = ResourcesManager.GetSprite(itemType.path);
            UnityEngine.UI.Image materialImageObj = goMatReq.transform.Find("RarityFrame/BlackFrame/MaterialFrame/Image").GetComponent<UnityEngine.UI.Image>();
            materialImageObj.sprite = materialImage;
            // The sprite's scale is set to the smaller of the two ratios, and it is then set to
            // native size, so it fits inside the frame's original size. Example: frame 100x80 and
            // sprite 200x100 give ratios 0.5 and 0.8, so the scale is 0.5 and the sprite shows as
            // 100x50.
            float scaleX = materialImageObj.rectTransform.sizeDelta.x / materialImage.rect.width;
            float scaleY = materialImageObj.rectTransform.sizeDelta.y / materialImage.rect.height;
            float scale = scaleX < scaleY ? scaleX : scaleY;
            materialImageObj.rectTransform.localScale = new Vector3(scale, scale, 1);
            materialImageObj.SetNativeSize();
            
            Item item = ItemManager.GetItem(itemType);
            // An item the player has never owned counts as 0.
            int currentAmount = item == null? 0: item.amount;
            int requiredAmount = itemData.amount;
            Text txtItemAmount = goMatReq.transform.Find("Amount/Text").GetComponent<Text>();
            txtItemAmount.text = currentAmount + "/" + requiredAmount;
            txtItemAmount.color = currentAmount < requiredAmount?Color.red: Color.white;
            if(currentAmount < requiredAmount) {
                canEvolve = false;
            }
        }

        // With an empty material list canEvolve stays true, so Confirm is enabled.
        btnConfirm.interactable = canEvolve;
    }
}
