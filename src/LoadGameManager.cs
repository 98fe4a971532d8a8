/*
 * Builds and drives the load-game screen on top of GameSaver. On Start it scans the save folder of
 * every campaign and version and creates one LoadGameEntry per game folder. It then tracks the
 * entry chosen through SetNewSelectedEntry, and delete, load and backup override all act on that
 * entry's campaign, name and version. Several methods write the shared static campaign id before
 * calling GameSaver helpers, so the campaign is set ahead of any save lookup. Loading only
 * prepares the CharacterCreator and raises MainMenu.signalGameSceneLoad; MainMenu.Update performs
 * the scene switch.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoadGameManager : GameSaver
{
    public MainMenu mainMenu;
    public Button confirmButton;
    public GameObject loadGameEntriesContainer;
    public GameObject loadGameEntryPrefab;
    public GameObject overrideWithBackupDialogWindow;
    private LoadGameEntry selectedGameEntry;
    public Button deleteButton;

    // Use this for initialization
    void Start()
    {
        // Hide confirm button
        this.confirmButton.enabled = false;
        // Confirm and delete stay disabled and dimmed until SetNewSelectedEntry enables them.
        this.confirmButton.image.color = new Color(1, 1, 1, 0.392156862745098f);

        this.deleteButton.enabled = false;
        this.deleteButton.image.color = new Color(1, 1, 1, 0.392156862745098f);
        PopulateContent();
    }

    /// <summary>
    /// Returns the first entry built from a readable save, or null if there is none.
    /// </summary>
    private LoadGameEntry PopulateContent()
    {
        LoadGameEntry firstGameEntry = null;
        foreach (Campaign campaign in Campaign.GetAll())
        {
            // The static campaign id is set per campaign before loading that campaign's saves.
            // After the loop it is left at the last campaign returned by Campaign.GetAll.
            gameCampaignId = campaign.GetId();
            foreach (string gameVersion in GetVersions())
            {
                string gamesPath = GameManager.GetFilePath(GetGameSaveFolder(campaign.GetId(), gameVersion));

                // Creating a missing folder lets GetDirectories run without a missing-path error,
                // and it yields an empty list.
                if (!Directory.Exists(gamesPath))
                {
                    Directory.CreateDirectory(gamesPath);
                }

                String[] gamesFolders = Directory.GetDirectories(gamesPath);
                if (gamesFolders != null && gamesFolders.Length > 0)
                {
                    foreach (String gameFolderPath in gamesFolders)
                    {
                        // The game name is the last '/'-separated segment of the folder path,
                        // which is the save folder's own name.
                        String[] folderPathWords = gameFolderPath.Split('/');
                        String gameName = folderPathWords[folderPathWords.Length - 1];
                        try
                        {
                            CurrentGameInfo currentGameInfo = LoadGameInfo(gameName, gameVersion, true);
                            JsonPlayer jsonPlayer = LoadPlayerJsonFromFile(gameName, gameVersion, true);
                            // If either file loads as null, only a warning is logged and no entry
                            // is shown for that folder.
                            if (jsonPlayer == null || currentGameInfo == null)
                            {
                                Debug.LogWarning((jsonPlayer == null ? "jsonPlayer was null." : "") + (currentGameInfo == null ? ". gameInfo was null." : ""));
                            }
                            else
                            {
                                GameObject entryGO = GameObject.Instantiate(this.loadGameEntryPrefab);
                                LoadGameEntry entry = entryGO.GetComponent<LoadGameEntry>();
                                entry.SetUp(this, currentGameInfo, jsonPlayer.level, Race.GetById(jsonPlayer.raceId), EntityClass.GetByClassType(jsonPlayer.classId), campaign, gameVersion, gameName, Difficulty.ById(jsonPlayer.difficulty));
                                entry.transform.SetParent(loadGameEntriesContainer.transform);
                                // Scale is reset to 1 after reparenting into the container.
                                entry.transform.localScale = new Vector3(1, 1, 1);
                                if (firstGameEntry == null)
                                {
                                    firstGameEntry = entry;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A throwing load still produces an entry, built with no game info,
                            // level 0 and null race, class and difficulty, so the user can still
                            // select and delete the save.
                            LoadGameEntry entry = GameObject.Instantiate(this.loadGameEntryPrefab).GetComponent<LoadGameEntry>();
                            entry.SetUp(this, null, 0, null, null, campaign, gameVersion, gameName, null);
                            entry.transform.SetParent(loadGameEntriesContainer.transform);
                            entry.transform.localScale = new Vector3(1, 1, 1);
                            Debug.LogError("Skiping entry: " + gameName + "Stacktrace was: \n\n" + e);
                        }
                    }
                }
            }
        }
        return firstGameEntry;
    }

    public void ClearContent()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children are still
        // present while PopulateContent adds the new ones.
        foreach (Transform child in loadGameEntriesContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The previous entry gets its background restored before the new one is stored. Any selection
    /// enables both buttons at full opacity.
    /// </summary>
    public void SetNewSelectedEntry(LoadGameEntry entry)
    {
        if (this.selectedGameEntry != null)
        {
            this.selectedGameEntry.Unselect();
        }
        this.selectedGameEntry = entry;
        // Show confirm button
        this.confirmButton.enabled = true;
        this.confirmButton.image.color = new Color(1, 1, 1, 1);

        // Show delete button
        this.deleteButton.enabled = true;
        this.deleteButton.image.color = new Color(1, 1, 1, 1);
    }

    public void DeleteGameEntry()
    {
        if (selectedGameEntry != null)
        {
            // The list is rebuilt only when a folder was actually deleted.
            bool isDeletedGame = DeleteGame(this.selectedGameEntry.campaign, this.selectedGameEntry.characterName, this.selectedGameEntry.gameVersion);
            if (isDeletedGame)
            {
                ClearContent();
                PopulateContent();
            }
        }
    }

    public void OverrideGameEntryWithBackup()
    {
        if (this.selectedGameEntry != null)
        {
            OverrideGameEntryWithBackup(selectedGameEntry.campaign, selectedGameEntry.characterName, this.selectedGameEntry.gameVersion);
        }
    }

    /// <summary>
    /// Sets the static campaign before checking for a backup. Returns false without changing
    /// anything when no backup can be loaded.
    /// </summary>
    public Boolean OverrideGameEntryWithBackup(Campaign campaign, string name, string gameVersion)
    {
        SetGameCampaign(campaign.GetId());
        if (CanLoadBackup(name, gameVersion))
        {
            OverrideWithBackup(name, gameVersion);
            return true;
        }
        return false;
    }

    public void OnDisable()
    {
        // Refreshes the main menu's continue button whenever this screen is disabled, for example
        // after the last-played game was deleted here.
        this.mainMenu.CheckContinueButton();
    }

    /// <summary>
    /// Deletes the first folder whose name equals name, including its contents. If it was the
    /// last-played game, the continue record is cleared so the main menu no longer offers it.
    /// Returns false when no folder matches.
    /// </summary>
    public bool DeleteGame(Campaign campaign, String name, string gameVersion)
    {
        SetGameCampaign(campaign.GetId());
        string gamesPath = GameManager.GetFilePath(GetGameSaveFolder(campaign.GetId(), gameVersion));
        String[] gamesFolders = Directory.GetDirectories(gamesPath);
        if (gamesFolders != null && gamesFolders.Length > 0)
        {
            foreach (String gameFolderPath in gamesFolders)
            {
                String[] folderPathWords = gameFolderPath.Split('/');
                String gameName = folderPathWords[folderPathWords.Length - 1];
                if (name.Equals(gameName))
                {
                    Directory.Delete(gameFolderPath, true);
                    if (IsLastGame(name, campaign, gameVersion))
                    {
                        ClearLastGame();
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public bool GameExists(Campaign campaign, string characterName, string gameVersion)
    {
        SetGameCampaign(campaign.GetId());
        string gamesPath = GameManager.GetFilePath(GetGameSaveFolder(campaign.GetId(), gameVersion));
        // As in PopulateContent, a missing folder is created, so a first-time check returns false
        // instead of failing.
        if (!Directory.Exists(gamesPath))
        {
            Directory.CreateDirectory(gamesPath);
        }

        String[] gamesFolders = Directory.GetDirectories(gamesPath);
        if (gamesFolders != null && gamesFolders.Length > 0)
        {
            foreach (String gameFolderPath in gamesFolders)
            {
                String[] folderPathWords = gameFolderPath.Split('/');
                String gameName = folderPathWords[folderPathWords.Length - 1];
                if (characterName.Equals(gameName))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void LoadGameEntry()
    {
        if (selectedGameEntry != null)
        {
            LoadGame(this.selectedGameEntry.characterName, this.selectedGameEntry.campaign, this.selectedGameEntry.gameVersion);
        }
        else
        {
            Debug.LogError("No selectedGameEntry!!");
        }
    }

    /// <summary>
    /// Points the CharacterCreator at the chosen save and shows a loading message. The actual load
    /// is deferred to MainMenu.Update through signalGameSceneLoad.
    /// </summary>
    public void LoadGame(string gameName, Campaign campaign, string gameVersion)
    {
        GameSaver.SetGameCampaign(campaign.GetId());
        CharacterCreator cc = mainMenu.GetCharacterCreator();
        cc.SetName(gameName);
        cc.SetGameVersion(gameVersion);
        cc.SetCampaign(campaign);
        this.gameObject.SetActive(false);
        mainMenu.DoLoadingMessage(campaign.GetId());
        mainMenu.menuGO.SetActive(false);
        mainMenu.signalGameSceneLoad = true;
    }

    /// <summary>
    /// Temporarily sets the static campaign id for the two-argument check and restores it
    /// afterwards, so the campaign selected elsewhere is unchanged. The result is true only when
    /// both the backup check and HasError for that campaign return true.
    /// </summary>
    public new bool CanLoadBackup(string gameName, string gameVersion, Campaign.Id campaign)
    {
        Campaign.Id previousGameCampaignId = GameSaver.gameCampaignId;
        GameSaver.gameCampaignId = campaign;
        bool ret = CanLoadBackup(gameName, gameVersion);
        GameSaver.gameCampaignId = previousGameCampaignId;
        return ret && HasError(gameName, gameVersion, campaign);
    }
}
