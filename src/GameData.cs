/// <summary>
/// What the save file holds; a new one has the values a new game starts with.
/// </summary>
[System.Serializable]
public class GameData
{
    public int coins;
    public int level;
    public int experience;
    public int[] currentHP;
    public int inventorySize;
    public int[] price;
    public string[] category;
    public string[] type;

    public GameData()
    {
        this.coins = 800;
        this.level = 5;
        this.experience = 0;
        this.currentHP = new int[] { 100 };
        this.inventorySize = 0;
        // Room for a full bag.
        this.price = new int[9];
        this.category = new string[9];
        this.type = new string[9];
    }
}
