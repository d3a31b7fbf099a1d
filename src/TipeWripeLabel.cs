/*
 * Reveals the label's starting text one character at a time. Start stores the text and blanks the
 * label; after a 3-second delay, Update adds one character every 0.25 s and plays the type sound
 * each time.
 */
using UnityEngine;


public class TipeWripeLabel : MonoBehaviour {

    public int charasPerSeconds;

    // Private変数
    private string labelStr;		// 表示する文字
    private UILabel label;     		// Labelコンポーネント
    private int textLength;			// 文字数
    /// <summary>
    /// The length is raised before Substring(0, currentLength - 1), so for "abc" the ticks show
    /// "a", "ab" and "abc"; then currentLength is 4, above textLength 3, and Update stops.
    /// </summary>
    private int currentLength = 1;	// 現在の文字数
    private bool typeStart = false; //タイトル表示開始
    private float count = 0;

    private AudioSource audioSource;

    // Use this for initialization
    void Start () {
        // Labelコンポーネント取得する
        this.label = this.GetComponent<UILabel>();
        // 表示する文字列を保持しておく
        this.labelStr = label.text;
        // 文字数取得
        this.textLength = this.labelStr.Length;
        // 最初に空白表示
        this.label.text = "";
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.clip = SingletonMonoBehaviour<SoundManager>.Instance.typeAudioClip;
    }
    // Update is called once per frame
    void Update () {
        // 完了
        if (this.currentLength > this.textLength)
        {
            return;
        }
        

        // Time.deltaTimeは前のフレームからの経過時間
        count += Time.deltaTime;

        if (!typeStart)
        {
            if (count > 3)
            {
                count = 0;
                typeStart = true;
            }
        }
        else
        {
            if (count > 0.25f)
            {
                // Subtracting 0.25 keeps the leftover time, so a long frame carries its excess
                // forward, though at most one character is added per frame.
                count -= 0.25f;
                this.currentLength++;
                // 表示する文字を設定
                this.label.text=this.labelStr.Substring(0, this.currentLength-1);
                audioSource.Play();
            }
        }
    }
}
