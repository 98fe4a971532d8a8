using UnityEngine;

/// <summary>
/// Keeps the player's choices from the setup menus. One instance is kept alive across scene loads
/// through the static instance field.
/// </summary>
public class CharacterCreator : MonoBehaviour {
    public static CharacterCreator instance = null;

    private CharacterCreationData ccd;
    private Campaign campaign;
    private bool timedGame;
    private bool storyMode;

    void Awake () {
        // The first creator becomes the shared instance. Any later copy in a loaded scene destroys
        // its GameObject, so the choices already made are kept.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        // Default choices until the menus set others. Timed and story mode start false, and gender
        // and difficulty keep the values CharacterCreationData gives them.
        ccd = new CharacterCreationData("Eghoss", EntityClass.Warrior, Race.Human);
        this.SetCampaign(Campaign.Prelude);
    }

    private void Update()
    {
        
    }

    ///
    /// Returns the game version for the character.
    ///
    public string GetGameVersion()
    {
        return ccd.gameVersion;
    }
    
    ///
    /// Returns the name of the character.
    ///
    public string GetName()
    {
        return ccd.name;
    }

    ///
    /// Sets the class of the character.
    ///
    public void SetClass(EntityClass cc)
    {
        ccd.characterClass = cc;
    }
    
    ///
    /// Sets the difficulty of the game.
    ///
    public void SetDifficulty(Difficulty difficulty)
    {
        this.ccd.difficulty = difficulty;
    }

    ///
    /// Sets the race of the character.
    ///
    public void SetRace(Race race)
    {
        ccd.race = race;
    }

    ///
    /// Sets the gender of the character.
    ///
    public void SetGender(Gender gender)
    {
        ccd.gender = gender;
    }

    ///
    /// Sets whether the game is timed.
    ///
    public void SetTimedGame(bool timedGame)
    {
        this.timedGame = timedGame;
    }

    ///
    /// Sets whether we want to have a story with every mission.
    ///
    public void SetStoryMode(bool storyMode)
    {
        this.storyMode = storyMode;
    }

    /// 
    /// Returns true if the game will contain a story.
    /// 
    public bool IsStoryGame()
    {
        return this.storyMode;
    }

    ///
    /// Returns true if the game is timed.
    ///
    public bool IsTimedGame()
    {
        return timedGame;
    }

    ///
    /// Sets the campaign.
    ///
    public void SetCampaign(Campaign campaign)
    {
        this.campaign = campaign;
    }

    /// 
    /// Sets the game version of the character game.
    /// 
    public void SetGameVersion(string gameVersion)
    {
        ccd.gameVersion = gameVersion;
    }

    /// 
    /// Sets the name of the character.
    ///
    public void SetName(string name)
    {
        ccd.name = name;
    }

    public void Create()
    {
    }

    /// 
    /// Returns the character creation data object. It contains all the information needed to 
    /// create a character.
    ///
    public CharacterCreationData GetCharacterCreationData()
    {
        return this.ccd;
    }

    ///
    /// Returns the campaign.
    /// 
    public Campaign GetCampaign()
    {
        return this.campaign;
    }
}
