/*
 * Keeps one GameData object and moves it between a save file and every scene component that
 * implements IDataPersistence. Start builds the file handler under Application.persistentDataPath,
 * collects those components once and loads. When no save data comes back, a new game starts in the
 * tutorial state. SaveGame asks each component to write into gameData and then writes the file,
 * and quitting the application saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DataPersistenceManager : MonoBehaviour
{
    [Header("File Storage Config")]
    [SerializeField] private string fileName;
    private GameData gameData;
    private List<IDataPersistence> dataPersistenceObjects;
    private FileDataHandler dataHandler;

    public static DataPersistenceManager instance { get; private set; }

    private void Awake()
    {
        // A second manager only logs an error and then takes over instance.
        if(instance != null) {
            Debug.LogError("more than one data persistence");
        }
        instance = this;
    }

    private void Start()
    {
        this.dataHandler = new FileDataHandler(Application.persistentDataPath, fileName);
        this.dataPersistenceObjects = FindAllDataPersistenceObjects();
        LoadGame();
    }
    public void NewGame()
    {
        this.gameData = new GameData();
        foreach(IDataPersistence dataPersistenceObj in dataPersistenceObjects) {
            dataPersistenceObj.LoadData(gameData);
        }
        GameManager.state = GameManager.State.tutorial;
        GameManager.instance.Spawn();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenInstructions();


    }

    public void LoadGame()
    {
        this.gameData = dataHandler.Load();

        // A null result starts a new game, which also switches GameManager to the tutorial,
        // spawns, and opens the instructions panel.
        if(this.gameData == null)
        {
            this.NewGame();
        }

        foreach(IDataPersistence dataPersistenceObj in dataPersistenceObjects) {
            dataPersistenceObj.LoadData(gameData);
        }
    }

    public void SaveGame()
    {
        foreach(IDataPersistence dataPersistenceObj in dataPersistenceObjects) {
            dataPersistenceObj.SaveData(ref gameData);
        }

        dataHandler.Save(gameData);
    }

    public void OnApplicationQuit() 
    {
        SaveGame();
    }
    private List<IDataPersistence> FindAllDataPersistenceObjects()
    {
        // Only active components present when Start runs are collected. Objects created later are
        // never loaded or saved.
        IEnumerable<IDataPersistence> dataPersistenceObjects = FindObjectsOfType<MonoBehaviour>().OfType<IDataPersistence>();

        return new List<IDataPersistence>(dataPersistenceObjects);

    }
}
