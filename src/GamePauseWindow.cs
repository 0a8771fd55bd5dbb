/*
 * Pause window with replay and quit buttons that slides in and out through a TweenPosition.
 * Pressing either button clears the other button's flag, so only the first press acts until
 * Show(true) resets both flags through Init.
 */
using UnityEngine;


public class GamePauseWindow : MonoBehaviour {
    public GameFrame gameFrame;
    private TweenPosition twPosition;

    void Start() {
        twPosition = GetComponent<TweenPosition>();
        Init();
    }

    public bool bReplay { get; set; }
    public bool bQuit { get; set; }

    void Init() {
        bReplay = true;
        bQuit = true;
    }

    void Update() {

    }
    void OnReplay() {
        if (bReplay == false)
            return;

        bQuit = false;
        Show(false);
        gameFrame.BeginCount();
    }

    void OnQuit() {
        if (bQuit == false)
            return;

        bReplay = false;
        Show(false);

        // Guest sessions quit the application here, but the result and stop steps below still run
        // in the same call.
        if (GlobalValue.bGuest) {
            Application.Quit();
        }

        if (gameFrame) {
            gameFrame.OnGameResult();
        }

        GameManager.GetInstance.SetPause(PlayerState.Wait);
        GameManager.GetInstance.StopAllCoroutines();
        GameManager.GetInstance.GetMoveSpeed = 0.00000f;

    }

    public void Show(bool bShow) {
        if (bShow)
            Init();

        if (twPosition)
            twPosition.Play(bShow);
    }
}
