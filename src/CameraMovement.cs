/*
 * Positions the camera according to one static state shared by every instance. Other code switches
 * the state through the static ChangeState methods. On each frame Update places the camera at that
 * state's fixed world position, or follows the object tagged Player in Map state. Entering Map or
 * battle also changes the music, and entering Map closes the coin display. While the state is City
 * or Intro, Update calls the UI manager's OpenCoins or OpenIntro on every frame. GetState and
 * VerifyCityState let other code read the state.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// Fixed camera spots, one per location. All use z = -10, the same offset FixedCamera uses,
    /// which keeps the camera off the z = 0 plane where BoardManager places tiles.
    /// </summary>
    Vector3 battle = new Vector3(-45, 3, -10);
    Vector3 city = new Vector3(-57.5f, -44.1f, -10f);
    Vector3 gambling = new Vector3(-15.5f, -44, -10f);
    Vector3 brothel = new Vector3(-108, -44.03f, -10f);
    Vector3 inn = new Vector3(-108.18f, -75.5f, -10f);
    Vector3 guild = new Vector3(-14.8f, -75.47f, -10f);
    Vector3 market = new Vector3(-57.78f, -75.47f, -10f);

    Vector3 intro = new Vector3(-229.55f, -75.47f, -10f);

    /// <summary>
    /// Because this is static it is shared across instances, and it starts at Intro, so the intro
    /// view is the first one shown.
    /// </summary>
    static State state = State.Intro;
    enum State{
        InBattle,
        Map,
        City,
        Gambling,
        Brothel,
        Inn,
        Market,
        Guild,
        Intro
    }
    
    Vector3 dragOrigin;

    Transform target;

    /// <summary>
    /// Every State value has its own branch and each branch returns, so exactly one camera
    /// placement runs per frame.
    /// </summary>
    void Update()
    {
        if(state == State.InBattle) {
            BattleCamera();
            return;
        }

        if(state == State.Map) {
            FixedCamera();
            return;
        }

        if(state == State.City) {
            // The UI manager is looked up by name on every frame in City, so the coin display is
            // re-opened for as long as the state lasts.
            GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenCoins();
            CityCamera();
            return;
        }

        if(state == State.Gambling) {
            GamblingCamera();
            return;
        }

        if(state == State.Brothel) {
            BrothelCamera();
            return;
        }

        if(state == State.Inn) {
            InnCamera();
            return;
        }

        if(state == State.Guild) {
            GuildCamera();
            return;
        }

        if(state == State.Market) {
            MarketCamera();
            return;
        }

        if(state == State.Intro) {
            IntroCamera();
            // Runs after the camera is moved and repeats each frame while the state stays Intro.
            GameObject.Find("UI Manager").GetComponent<UI_Manager>().OpenIntro();
            return;
        }
    }

    /// <summary>
    /// Returns the enum member's name, such as "City" or "InBattle".
    /// </summary>
    public static string GetState() {
        return state.ToString();
    }

    public static bool VerifyCityState() {
        if(state == State.City) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drag to pan. The world point under the cursor is recorded when the button is pressed. While
    /// the button is held, the camera shifts by the difference, so the grabbed point stays under
    /// the cursor.
    /// </summary>
    private void PanCamera() {
        if (Input.GetMouseButtonDown(0))
        {
            dragOrigin = cam.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 difference = dragOrigin - cam.ScreenToWorldPoint(Input.mousePosition);
            cam.transform.position += difference;
        }
    }
    
    void FixedCamera() {
        // The Player tag is looked up every frame. The offset places the camera 4 units right of
        // and 3 units above the player, so the player shows left of and below the view's centre.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        cam.transform.position = target.position + new Vector3(4,3,-10);
    }

    void BattleCamera() {
        cam.transform.position = battle;
    }

    void CityCamera() {
        cam.transform.position = city;
    }

    void GamblingCamera() {
        cam.transform.position = gambling;
    }

    void BrothelCamera() {
        cam.transform.position = brothel;
    }
    void InnCamera() {
        cam.transform.position = inn;
    }

    void GuildCamera() {
        cam.transform.position = guild;
    }

    void MarketCamera() {
        cam.transform.position = market;
    }

    void IntroCamera() {
        cam.transform.position = intro;
    }

    public static void ChangeStateMap() {
        // Closes the coin display once on entering Map, undoing the OpenCoins calls that City
        // state makes each frame.
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseCoins();
        SoundManager.instance.PlayMap();
        state = State.Map;
    }

    public static void ChangeStateBattle() {
        SoundManager.instance.PlayCombat();
        state = State.InBattle;
    }

    public static void ChangeStateCity() {
        state = State.City;
    }

    public static void ChangeStateGambling() {
        state = State.Gambling;
    }

    public static void ChangeStateBrothel() {
        state = State.Brothel;
    }

    public static void ChangeStateInn() {
        state = State.Inn;
    }

    public static void ChangeStateGuild() {
        state = State.Guild;
    }

    public static void ChangeStateMarket() {
        state = State.Market;
    }

    public static void ChangeStateIntro() {
        state = State.Intro;
    }
}
