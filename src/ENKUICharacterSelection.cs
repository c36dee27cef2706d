/*
 * Reskins a character rig as one of seven characters and shows that character's bio text. A name
 * string sets the enum, the enum picks one of the Inspector sprite arrays, and each child renderer
 * or UI Image is given a sprite by matching its GameObject name against a key found in sprite
 * names. The two-argument SwitchCharacter works on the object passed in, sends an analytics event
 * and shows or hides the first skinned mesh depending on the cloth sprite. The one-argument
 * overload works on KnightObject, updates the bio text and falls back to UI Images when there are
 * no SpriteRenderers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ENKUICharacterSelection : MonoBehaviour {

    public Text CharacterInfoText;

    public Sprite[] Qais;
    public Sprite[] Layla;
    public Sprite[] Sparta;
    public Sprite[] Elf;
    public Sprite[] Anoushka;
    public Sprite[] Robo;
    public Sprite[] Duke;

    public string QaisBioText;
    public string LaylaBioText;
    public string SpartaBioText;
    public string ElfBioText;
    public string AnoushkaBioText;
    public string RoboBioText;
    public string DukeBioText;

    public GameObject KnightObject;
    public MainCharacters CurrentCharacter = MainCharacters.CHARACTER_QAIS;

    public enum MainCharacters
    {
        CHARACTER_QAIS, CHARACTER_LAYLA, CHARACTER_SPARTA, CHARACTER_ELF, CHARACTER_ANOUSHKA, CHARACTER_ROBO, CHARACTER_DUKE
    }

	// Use this for initialization
	void Start () {
	}
	/// <summary>
	/// Returns the sprite array for CurrentCharacter; null is returned only for an enum value
	/// outside the seven declared.
	/// </summary>
	Sprite[] getCurrentCharacterTextures()
	{
        switch (CurrentCharacter)
        {
            case MainCharacters.CHARACTER_QAIS:
                return Qais;
            case MainCharacters.CHARACTER_LAYLA:
                return Layla;
            case MainCharacters.CHARACTER_SPARTA:
                return Sparta;
            case MainCharacters.CHARACTER_ELF:
                return Elf;
            case MainCharacters.CHARACTER_ANOUSHKA:
                return Anoushka;
            case MainCharacters.CHARACTER_ROBO:
                return Robo;
            case MainCharacters.CHARACTER_DUKE:
                return Duke;
            default:
                return null;
        }
	}

   /// <summary>
   /// The switch is the foreach body. Child names "body" and "head" search with the capitalized
   /// keys "Body" and "Head", the other listed names search with themselves, and renderers with
   /// unlisted names keep their sprite.
   /// </summary>
   void switchSprites(SpriteRenderer[] rens)
    {
        foreach(SpriteRenderer sr in rens)
        switch (sr.gameObject.name)
            {

                case "body": sr.sprite = getTexture("Body", getCurrentCharacterTextures()); break;
                case "head": sr.sprite = getTexture("Head", getCurrentCharacterTextures()); break;
                case "hair": sr.sprite = getTexture("hair", getCurrentCharacterTextures()); break;
                case "LFoot": sr.sprite = getTexture("LFoot", getCurrentCharacterTextures()); break;
                case "RFoot": sr.sprite = getTexture("RFoot", getCurrentCharacterTextures()); break;

                case "RHand": sr.sprite = getTexture("RHand", getCurrentCharacterTextures()); break;
                case "LHand": sr.sprite = getTexture("LHand", getCurrentCharacterTextures()); break;
                case "sword1": sr.sprite = getTexture("sword1", getCurrentCharacterTextures()); break;
                case "FWing": sr.sprite = getTexture("FWing", getCurrentCharacterTextures()); break;
                case "BWing": sr.sprite = getTexture("BWing", getCurrentCharacterTextures()); break;

                case "Cloth": sr.sprite = getTexture("Cloth", getCurrentCharacterTextures()); break;
                default: break;
            }

    }


    /// <summary>
    /// Uses the same name-to-key table as switchSprites but for UI Images, so the two tables have
    /// to be changed together.
    /// </summary>
    void switchUIImages(Image[] imgs)
    {
        foreach (Image img in imgs)
            switch (img.gameObject.name)
            {

                case "body": img.sprite = getTexture("Body", getCurrentCharacterTextures()); break;
                case "head": img.sprite = getTexture("Head", getCurrentCharacterTextures()); break;
                case "hair": img.sprite = getTexture("hair", getCurrentCharacterTextures()); break;
                case "LFoot": img.sprite = getTexture("LFoot", getCurrentCharacterTextures()); break;
                case "RFoot": img.sprite = getTexture("RFoot", getCurrentCharacterTextures()); break;

                case "RHand": img.sprite = getTexture("RHand", getCurrentCharacterTextures()); break;
                case "LHand": img.sprite = getTexture("LHand", getCurrentCharacterTextures()); break;
                case "sword1": img.sprite = getTexture("sword1", getCurrentCharacterTextures()); break;
                case "FWing": img.sprite = getTexture("FWing", getCurrentCharacterTextures()); break;
                case "BWing": img.sprite = getTexture("BWing", getCurrentCharacterTextures()); break;

                case "Cloth": img.sprite = getTexture("Cloth", getCurrentCharacterTextures()); break;
                default: break;
            }

    }

    /// <summary>
    /// An unrecognized name leaves CurrentCharacter as it was, so the rig is reskinned with the
    /// previous character, although the raw name still goes to analytics.
    /// </summary>
    public void SwitchCharacter(string newCharacter, GameObject knight)
    {
        TALTADORAnalytics.Instance.AddSelectedCharacter(newCharacter);
        switch (newCharacter)
        {
            case "Qais":
                CurrentCharacter = MainCharacters.CHARACTER_QAIS;
                break;
            case "Elf":
                CurrentCharacter = MainCharacters.CHARACTER_ELF;
                break;
            case "Layla":
                CurrentCharacter = MainCharacters.CHARACTER_LAYLA;
                break;
            case "Sparta":
                CurrentCharacter = MainCharacters.CHARACTER_SPARTA;
                break;
            case "Anoushka":
                CurrentCharacter = MainCharacters.CHARACTER_ANOUSHKA;
                break;
            case "Robo":
                CurrentCharacter = MainCharacters.CHARACTER_ROBO;
                break;
            case "Duke":
                CurrentCharacter = MainCharacters.CHARACTER_DUKE;
                break;
            default:
                break;
        }



        // Passing true includes inactive children, so hidden parts are reskinned too.
        SpriteRenderer[] rens = knight.GetComponentsInChildren<SpriteRenderer>(true);
        SkinnedMeshRenderer[] meshRenders = knight.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // The first skinned mesh renderer is enabled only when the matched cloth sprite is not
        // named "Cloth_Empty"; when it is, the mesh is hidden.
        if (getTexture("Cloth",getCurrentCharacterTextures()).name != "Cloth_Empty")
        {
            meshRenders[0].enabled = true;
        }
        else
        {
            meshRenders[0].enabled = false;
        }

        if (rens.Length > 0)
        {
            switchSprites(rens);

        }

    }

    /// <summary>
    /// Unlike the other overload, this one updates the bio text, sends no analytics event and
    /// always targets KnightObject.
    /// </summary>
    public void SwitchCharacter(string newCharacter)
    {
        switch(newCharacter)
        {
            case "Qais":
                CurrentCharacter = MainCharacters.CHARACTER_QAIS;
                break;
            case "Elf":
                CurrentCharacter = MainCharacters.CHARACTER_ELF;
                break;
            case "Layla":
                CurrentCharacter = MainCharacters.CHARACTER_LAYLA;
                break;
            case "Sparta":
                CurrentCharacter = MainCharacters.CHARACTER_SPARTA;
                break;
            case "Anoushka":
                CurrentCharacter = MainCharacters.CHARACTER_ANOUSHKA;
                break;
            case "Robo":
                CurrentCharacter = MainCharacters.CHARACTER_ROBO;
                break;
            case "Duke":
                CurrentCharacter = MainCharacters.CHARACTER_DUKE;
                break;
            default:
                break;
        }

		switchCharacterText ();


        Debug.Log(newCharacter);

        SpriteRenderer[] rens = KnightObject.GetComponentsInChildren<SpriteRenderer>(true);

        // When the rig has no SpriteRenderers it is treated as a UI version and its Image
        // components are reskinned.
        if (rens.Length > 0)
        {

            Debug.Log("rens");
            switchSprites(rens);
        }
        else
        {
            Debug.Log("imgs");
            Image[] imgs = KnightObject.GetComponentsInChildren<Image>(true);
            switchUIImages(imgs);

        }
    }


	void switchCharacterText()
    {
        switch (CurrentCharacter)
        {
        case MainCharacters.CHARACTER_QAIS:
			CharacterInfoText.text = QaisBioText;
                break;
        case MainCharacters.CHARACTER_LAYLA:
			CharacterInfoText.text = LaylaBioText;
                break;
        case MainCharacters.CHARACTER_SPARTA:
			CharacterInfoText.text = SpartaBioText;
                break;
        case MainCharacters.CHARACTER_ELF:
			CharacterInfoText.text = ElfBioText;
                break;
        case MainCharacters.CHARACTER_ANOUSHKA:
			CharacterInfoText.text = AnoushkaBioText;
                break;
        case MainCharacters.CHARACTER_ROBO:
			CharacterInfoText.text = RoboBioText;
                break;
        case MainCharacters.CHARACTER_DUKE:
			CharacterInfoText.text = DukeBioText;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scans the array in order and returns the first sprite whose name contains the key, using an
    /// ordinal, case-sensitive match, so array order decides when several sprites match; it returns
    /// null when none does.
    /// </summary>
    Sprite getTexture(string name, Sprite[] textures)
    {
        foreach (Sprite spr in textures)
        {
            if (spr.name.Contains(name))
            {
                return spr;
            }
        }

        return null;
        
        
    }

	// Update is called once per frame
	void Update () {
	
	}

}
