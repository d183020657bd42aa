/*
 * Lets a player play personal background music. Clicking Play makes the client ask the server,
 * which looks up a track URL for that player's account from a local HTTP endpoint and sends it
 * back to that connection alone. The client downloads the MPEG clip and loops it through the
 * AudioSource on the "music" object created with this instance. Stop halts playback locally
 * without involving the server, and a 0–100 slider is read every frame to set the volume.
 */
using Akequ.Base;
using Mirror;
using System;
using UnityEngine;
using UnityEngine.UI;
using API = ClassifiedCore.API;
using Object = UnityEngine.Object;

namespace Plugin.Additional
{
    public class Music : Room
    {
        /// <summary>
        /// Stays null until playMusic runs; Update and stopMusic both check for null before using
        /// it.
        /// </summary>
        private AudioSource audioSource = null;
        /// <summary>
        /// Created when the instance is constructed, on server and client alike; playMusic later
        /// finds it again by the name "music".
        /// </summary>
        GameObject gameObject = new GameObject("music");
        /// <summary>
        /// Only assigned on clients; Update reads it only after a clip has started.
        /// </summary>
        UnityEngine.UI.Slider Volume;

        public override void Init()
        {
            // The AudioSource is added here so that playMusic's GetComponent finds one.
            gameObject.AddComponent<AudioSource>();

            if (netEvent.isClient)
            {
                Transform planeTrans = GameObject.Find("PlayerCanvas").transform;
                GameObject musicObject = new("HMusicPlayer");
                GameObject volume = UIManager.SpawnSlider();
                volume.transform.localPosition = Vector3.zero;
                volume.transform.localScale = Vector3.one;
                Volume = volume.GetComponent<UnityEngine.UI.Slider>();
                // Slider range 0–100, starting at full volume.
                Volume.maxValue = 100f;
                Volume.value = 100f;
                Volume.minValue = 0f;
                GameObject playMusicButton = UIManager.SpawnButton();
                playMusicButton.transform.localPosition = Vector3.zero;
                playMusicButton.transform.localScale = Vector3.one;

                GameObject stopMusicButton = UIManager.SpawnButton();
                stopMusicButton.transform.localPosition = Vector3.zero;
                stopMusicButton.transform.localScale = Vector3.one;



                // Passing false keeps the zeroed local position and unit scale set above, instead
                // of preserving world position.
                playMusicButton.transform.SetParent(planeTrans, false);
                stopMusicButton.transform.SetParent(planeTrans, false);
                volume.transform.SetParent(planeTrans, false);

                RectTransform playMusicButtonRectTransform = playMusicButton.GetComponent<RectTransform>();
                RectTransform stopMusicButtonRectTransform = stopMusicButton.GetComponent<RectTransform>();
                RectTransform volumeRectTransform = Volume.GetComponent<RectTransform>();


                //设置大小
                playMusicButtonRectTransform.sizeDelta = new Vector2(70, 70);
                stopMusicButtonRectTransform.sizeDelta = new Vector2(70, 70);
                volumeRectTransform.sizeDelta = new Vector2(160, 20);
                //设置位置
                volumeRectTransform.anchoredPosition = new Vector3(-225, 220, 0f);
                playMusicButtonRectTransform.anchoredPosition = new Vector3(-200, 180, 0f);
                stopMusicButtonRectTransform.anchoredPosition = new Vector3(-250, 180, 0f);


                //button文字
                Text playText = playMusicButton.GetComponentInChildren<Text>();
                playText.text = "播放";
                playText.fontSize = 30;
                playText.color = Color.green;
                Text stopText = stopMusicButton.GetComponentInChildren<Text>();
                stopText.text = "停止";
                stopText.color = Color.green;
                stopText.fontSize = 30;
                //button添加事件
                UIManager.BindAction(playMusicButton.GetComponent<Button>().onClick, () =>
                {
                    // Playback always goes through the server, which picks the URL for this
                    // player.
                    SendToServer("PlayMusicServer");
                });
                UIManager.BindAction(stopMusicButton.GetComponent<Button>().onClick, () =>
                {
                    stopMusic();
                });
            }
        }
        /// <summary>
        /// The query carries the account UID, and the response body is used directly as the clip
        /// URL. The literal "None" means no stored track and falls back to a default URL. The reply
        /// goes only to the requesting connection.
        /// </summary>
        public void PlayMusicServer(NetworkConnectionToClient conn)
        {
            Player player = PlayerUtilities.GetServerPlayer(conn);
            ScriptHelper.DownloadText("http://127.0.0.1:5000/api/GetUserMusic?playerName=" + player.accountUID, (string url) =>
            {
                if (url == "None")
                    url = "https://music.example/default.mp3";

                SendToClient("PlayMusicClient", conn, url);
            });
        }

        /// <summary>
        /// Downloads the clip as MPEG and plays it on a loop once loading completes.
        /// </summary>
        public void PlayMusicClient(string url)
        {
            ScriptHelper.DownloadClip(url, AudioType.MPEG, (AudioClip clip1) =>
            {
                playMusic(clip1, true);
            });
        }

        /// <summary>
        /// Maps the slider to AudioSource's 0–1 range; for example a slider value of 35 gives 35 /
        /// 100 = 0.35.
        /// </summary>
        public override void Update()
        {
            if (netEvent.isClient && audioSource != null)
                audioSource.volume = Volume.value / Volume.maxValue; // 调整音量，AudioSource的音量为0到1
        }

        public void playMusic(AudioClip clip, bool isLoop)
        {
            // Relies on the "music" object from the field initializer being findable by name and
            // carrying the AudioSource added in Init.
            GameObject mc = GameObject.Find("music");
            audioSource = mc.GetComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.loop = isLoop;
            audioSource.Play();
        }

        public void stopMusic()
        {
            if (audioSource == null)
                return;
            audioSource.Stop();
        }
    }
}
