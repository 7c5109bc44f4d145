/*
 * Drives a speech bubble that shows a random line from ConfigData's TalkingText, grows and rises
 * over half a second, and hides after three seconds. While the panel is enabled, a coroutine asks
 * for a line every 3 to 8 whole seconds, and the ShowTalkPanel event can also trigger one. IsShow
 * keeps only one bubble up at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class TalkPanel : MonoBehaviour
    {
        public Transform NodeTran;
        public Text ShowText;
        private bool IsShow = false;

        void Awake()
        {

        }

        void Start()
        {
            NodeTran.gameObject.SetActive(false);
            NodeTran.localScale = Vector3.one/2;
        }
        void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.AddListener("ShowTalkPanel", ShowTalk);
            StartCoroutine("RandomTalkPanel");
        }

        void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener("ShowTalkPanel", ShowTalk);
            StopCoroutine("RandomTalkPanel");
        }
        /// <summary>
        /// 主要脚色说话
        /// </summary>
        /// <param name="obj"></param>
        void ShowTalk(object obj)
        {
            // A true payload shows no line. It hides any bubble that is up and restarts the random
            // timer, so the next idle line comes at least three seconds later. A null or false
            // payload shows a line.
            bool isMain = obj == null ? false : (bool)obj;
            if(isMain)
            {
                if(IsShow)
                {
                    CancelInvoke("HideTalk");
                    HideTalk();
                }
                StopCoroutine("RandomTalkPanel");
                StartCoroutine("RandomTalkPanel");
                return;
            }
            if(IsShow)
            {
                return;
            }
            IsShow = true;
            NodeTran.gameObject.SetActive(true);
            NodeTran.DOScale(1, 0.5f);
            NodeTran.DOLocalMove(new Vector3(0, 50), 0.5f);
            var talkingTexts = Singleton<ConfigData>.Instance.TalkingText;
            var rand = UnityEngine.Random.Range(1, talkingTexts.Count + 1);
            // Escaped \n sequences in the config text become real line breaks.
            ShowText.text = talkingTexts[rand].Replace("\\n","\n");
            Invoke("HideTalk", 3f);

        }


        void HideTalk()
        {
            NodeTran.gameObject.SetActive(false);
            // Resetting to half scale at the origin sets up the next show's grow-and-rise tween.
            NodeTran.localScale = Vector3.one / 2;
            NodeTran.localPosition = Vector3.zero;
            IsShow = false;
        }
        /// <summary>
        /// 随机说话
        /// </summary>
        /// <returns></returns>
        IEnumerator RandomTalkPanel()
        {
            while (true)
            {
                var timecount = UnityEngine.Random.Range(3, 9);
                yield return new WaitForSeconds(timecount);
                ShowTalk(null);
            }

        }
    }

}
