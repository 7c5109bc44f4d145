/*
 * Mini-game shown while loading: the bears race toward EndTran while the player may bet on one.
 * ToStart picks a tip, re-rolls speeds every second and wires the bet buttons. FixedUpdate moves
 * the bears until one passes the end marker; that records WinId and starts a photo capture through
 * CameraRenderUtil. LoadingOver stops the re-rolls, gives one random bear speed 500 and pulls the
 * marker back. ShowWinner shows the result, and GotoGame unloads Loading and pays a correct bet.
 * SelectId and WinId are 1-based, and 0 means none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CustomET;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SolbeTro;

namespace SolbeTro
{
    public class LoadingGame : MonoBehaviour
    {
        public Transform EndTran;
        public Transform CameraTran;
        public Text HintText;
        public Text DesText;
        public Text PercentText;
        public RawImage Photo;
        public List<Transform> BearTrans;
        public List<Transform> BtnTrans;
        /// <summary>
        /// Random.Range with ints excludes the upper bound, so every index 0..3 is picked (rates
        /// 1 to 4, speed 50 to 200).
        /// </summary>
        private List<int> SpeedRate = new List<int> { 1, 2, 3, 4 };
        /// <summary>
        /// Local units per second for each bear, indexed like BearTrans. The values start at 0, but
        /// RandomSpeed first runs with no delay.
        /// </summary>
        private List<float> Speed = new List<float> { 0, 0, 0 };
        private List<string> Names = new List<string> { "特工熊", "钢铁熊", "功夫熊" };
        /// <summary>
        /// 0 until a bear crosses the marker, then the winner's index plus one; once set,
        /// FixedUpdate stops moving bears.
        /// </summary>
        public int WinId = 0;
        /// <summary>
        /// Index plus one of the bet button; 0 means no bet.
        /// </summary>
        private int SelectId = 0;
        public bool IsUnload = false;

        /// <summary>
        /// 开始
        /// </summary>
        public void ToStart()
        {
            if (Singleton<ConfigData>.Instance.LoadingText != null)
            {
                int randId = UnityEngine.Random.Range(1, Singleton<ConfigData>.Instance.LoadingText.Count + 1);
                DesText.text = string.Format("小贴士：{0}", Singleton<ConfigData>.Instance.LoadingText[randId]);
            }

            InvokeRepeating("RandomSpeed", 0, 1);

            for (int i = 0; i < BtnTrans.Count; i++)
            {
                // The loop variable is copied into a local so each listener captures its own index
                // rather than the final value of i.
                int tagIndex = i;
                BtnTrans[i].GetComponent<Button>().onClick.AddListener((() => { SelectWin(tagIndex); }));
            }
        }



        private void SelectWin(int index)
        {
            // The chosen button is disabled and the others are hidden, so only one bet can be
            // placed.
            SelectId = index + 1;

            for (int i = 0; i < BtnTrans.Count; i++)
            {
                if (index == i)
                {
                    BtnTrans[i].GetComponent<Button>().interactable = false;
                }
                else
                {
                    BtnTrans[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 随机小熊移动速度
        /// </summary>
        void RandomSpeed()
        {
            for (int i = 0; i < Speed.Count; i++)
            {
                int rateIndex = UnityEngine.Random.Range(0, SpeedRate.Count);
                // Example: rate 3 gives speed 150 and an animation factor of 1.2, which plays at
                // 12 FPS.
                Speed[i] = SpeedRate[rateIndex] * 50;
                BearTrans[i].GetComponent<BearSwim2DAnim>().SetSpeed(SpeedRate[rateIndex] * 0.4f);
            }
        }

        void FixedUpdate()
        {
            if (WinId > 0)
            {
                return;
            }

            for (int i = 0; i < BearTrans.Count; i++)
            {
                // The crossing check comes before the move, and bears are checked in list order,
                // so when several bears are past the marker the lowest index wins.
                if (BearTrans[i].localPosition.x > EndTran.localPosition.x)
                {
                    Win(i);
                    return;
                }
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the distance per
                // step is Speed times that step.
                BearTrans[i].localPosition = BearTrans[i].localPosition + new Vector3(Speed[i] * Time.deltaTime, 0);
            }
        }

        void SetTexture(Texture texture)
        {
            // Called by CameraRenderUtil with the captured frame; it shows the photo and brings
            // the tip text back.
            Photo.texture = texture;
            Photo.gameObject.SetActive(true);
            DesText.gameObject.SetActive(true);
        }

        void Win(int index)
        {
            WinId = index + 1;
            // The tip text stays hidden until SetTexture shows it again.
            DesText.gameObject.SetActive(false);
            ToShowPhoto();
        }

        void ShowHintText(string txt)
        {
            HintText.text = txt;
            HintText.transform.DOLocalMoveY(10, 0.3f);
        }

        /// <summary>
        /// 进入游戏
        /// </summary>
        public void GotoGame()
        {
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_runScene)
            {
                // Before Loading is unloaded, the two singleton objects found by these fixed names
                // are moved into RunScene.
                Scene scene = SceneManager.GetSceneByName("RunScene");
                GameObject gameInfoObj = GameObject.Find("(Singleton)SolbeTro.GameInfo");
                GameObject runGuideObj = GameObject.Find("(Singleton)SolbeTro.RunGuideController");
                SceneManager.MoveGameObjectToScene(gameInfoObj, scene);
                SceneManager.MoveGameObjectToScene(runGuideObj, scene);
            }

            StartCoroutine(IntoGame());
        }

        /// <summary>
        /// 进入游戏
        /// </summary>
        /// <returns></returns>
        IEnumerator IntoGame()
        {
            yield return new WaitForSeconds(0.1f);
            // The returned value is kept in IsUnload.
            IsUnload = SceneManager.UnloadScene("Loading");

            GameObject uiSystem = GameObject.Find ("EventSystem");
            uiSystem.SetActive (false);
            uiSystem.SetActive (true);

            if (GlobalVarMgr.loadingSceneType == LoadingType.type_runScene)
            {
                GameController.Instance.StartGameFromLoading();
            }
            else if (Singleton<DBMgr>.Instance.GetGameInfo("IsFirstPlay").ToBool())
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("IsFirstPlay", false.ToString());
                ContextMgr.Instance.UI.SetPage("SelectLevelUI");
                UIControllerMono.Instance.Cover.gameObject.SetActive(true);
                GlobalVarMgr.CurFightType = FightType.common;
                ContextMgr.Instance.SelectLevel.ToGo();
            }

            // Paid only for a bet on the winner; with no bet (0) nothing is paid.
            if (SelectId > 0 && SelectId == WinId)
            {
                ItemUtil.Add(PropType.Gold, 100);
            }
        }

        /// <summary>
        /// 赋值进度条
        /// </summary>
        /// <param name="percent"></param>
        public void UpdatePercent(int percent)
        {
            // Shows the value as given, with no clamping.
            PercentText.text = string.Format("游戏加载中...{0}%", percent);
        }

        /// <summary>
        /// 照相动画
        /// </summary>
        public void ToShowPhoto()
        {
            // The capture is armed first, so it fires on the next rendered frame while the
            // animation runs. The move and rotation play alongside the sequence, and only the two
            // scales run one after the other: 0.8 over 0.4 s, then 0.9 over 0.1 s.
            CameraTran.GetComponent<CameraRenderUtil>().SetRender(SetTexture);
            Transform texTran = Photo.transform;
            Sequence seq = DOTween.Sequence();
            texTran.DOLocalMoveY(-20, 0.4f);
            texTran.DOLocalRotate(new Vector3(0, 0, -10), 0.4f);
            seq.Append(texTran.DOScale(0.8f, 0.4f));
            seq.Append(texTran.DOScale(0.9f, 0.1f));
            seq.Play();
        }

        /// <summary>
        /// 删除随机，停止跑
        /// </summary>
        public void LoadingOver()
        {
            CancelInvoke("RandomSpeed");
            // Integer Range excludes 3, so index 0, 1 or 2 gets speed 500, well above the usual
            // maximum of 200. The marker slides 80 world units left over 0.8 s, which ends the
            // race quickly.
            int i = UnityEngine.Random.Range(0, 3);
            Speed[i] = 500;
            EndTran.DOMoveX(EndTran.position.x - 80, 0.8f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// 显示胜败
        /// </summary>
        public  void ShowWinner()
        {
            if (SelectId == WinId)
            {
                ShowHintText(string.Format("恭喜您猜对了，获得奖励金币100"));
                AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_Task_Suc);
            }
            else
            {
                // Needs WinId of at least 1, that is, a bear must already have crossed the marker.
                ShowHintText(string.Format("很遗憾您猜错了，获胜者是“{0}”", Names[WinId - 1]));
                AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_Task_Unsuc);
            }
        }
    }
}
