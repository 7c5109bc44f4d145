/*
 * Shows a boss's drops as sprite children of this object, scatters them with DOTween tweens tagged
 * "BossDropItemSequence", and later pulls them to the role and hides them. Init activates the
 * object and fills children by index, reusing existing ones and instantiating copies of the
 * template when short: items first, then coins, then silver. While enabled it follows the game
 * pause event, and isPause is shared with the follow coroutine. The exit handler is subscribed by
 * Init and removes itself. It kills the tagged tweens, moves the group above the role and starts
 * ItemFollowRoleIE.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using CustomET;


namespace SolbeTro {

    public class BossDropItemsList : MonoBehaviour {
        [HideInInspector]
        public DropItemMgr DropItemManager;

        /// <summary>
        /// Set by PauseEvent and read by ItemFollowRoleIE, which holds every step while it is true.
        /// </summary>
        private bool isPause;

        /// <summary>flash弹跳出现时的高度</summary>
        private float minPopupHight = 0.2f, maxPopupHight = 1.0f;
        /// <summary>-X方向最大位置</summary>
        private float left = -1.4f;
        /// <summary>+X方向最大位置</summary>
        private float right = 1.4f;

        private void OnEnable() {
            //暂停游戏时，物品不进行移动或者隐藏
            GameInfo.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable() {
            //暂停游戏时，物品不进行移动或者隐藏
            GameInfo.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        /// <summary>
        /// DOPause on the transform covers tweens that target this object; DOTween.Pause by id
        /// covers the child sequences and the fall tweens started in their callbacks, which carry
        /// the same id.
        /// </summary>
        private void PauseEvent(bool pause) {
            isPause = pause;
            if (pause) {
                transform.DOPause();
                DOTween.Pause("BossDropItemSequence");
            } else {
                transform.DOPlay();
                DOTween.Play("BossDropItemSequence");
            }
        }

        /// <summary>
        /// 初始化，显示物品等等
        /// </summary>
        public void Init(Transform TempItem, Vector3 pos, float radius, int coinCount, int silverCount, params int[] itemIdArray) {
            // Needed because ItemFollowRoleIE deactivates this object when it ends.
            gameObject.SetActive(true);
            transform.position = pos + new Vector3(0, 1.2f, 0);
            // Unsubscribed inside the handler, so each Init arms one collection.
            BossSpace.Instance.ExitSpaceGetDropItemsAction += ExitSpaceGetDropItemsAction;
            //显示出奖励物品
            for (int i = 0; i < itemIdArray.Length; i++) {
                Transform item;
                // Child i is reused when it exists; only the shortfall is instantiated and
                // parented here.
                if (i >= transform.childCount) {
                    item = GameObject.Instantiate(TempItem);
                    item.SetParent(transform);
                } else {
                    item = transform.GetChild(i);
                }
                Transform flag = item.FindChildByName("ChipFlag");
                item.gameObject.SetActive(true);
                // The chip flag shows only when the item's "Type" entry in allItemsList equals the
                // string "16".
                flag.gameObject.SetActive(DropItemManager.allItemsList[itemIdArray[i]]["Type"] == "16");
                item.localPosition = Vector3.zero;
                if (itemIdArray[i] == 5) {//金币偏大
                    item.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                } else {
                    item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                SpriteRenderer spriteRenderer = item.GetComponent<SpriteRenderer>();
                SpriteRenderer flagSpRender = flag.GetComponent<SpriteRenderer>();
                // Both colors are set to opaque white, so a reused child does not keep whatever
                // tint it had.
                spriteRenderer.color = new Color(1, 1, 1, 1);
                flagSpRender.color = new Color(1, 1, 1, 1);
                spriteRenderer.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(itemIdArray[i]));
                
                //当掉落物大于一个时，物品自动散开，类似顶部奖励效果
                if (itemIdArray.Length != 1) {
                    Sequence mySequence = DOTween.Sequence().SetId("BossDropItemSequence");
                    // Items spread evenly by angle, for example 4 items at 0, π/2, π and 3π/2. The
                    // radius is random from 0.8 to 1.6 times radius, over 0.6 to 1.4 s. The fall's
                    // target uses localPosition.y read now, while the item is still at 0, so it
                    // drops to local Y -5.
                    mySequence.Append(item.DOLocalMove(CalculateAngleToPoint(Vector3.zero, Random.Range(radius * 0.8f, radius * 1.6f), (2 * Mathf.PI) / itemIdArray.Length * i), Random.Range(0.6f, 1.4f)));
                    mySequence.Append(item.DOLocalMoveY(item.localPosition.y - 5, 1f).SetEase(Ease.InCubic));
                }
            }
            

            //显示的金币或者银币
            for (int i = 0; i < coinCount + silverCount; i++) {
                Transform item;
                // Coin children sit after the item children, so their index is shifted by
                // itemIdArray.Length.
                if ((i + itemIdArray.Length) >= transform.childCount) {
                    item = GameObject.Instantiate(TempItem);
                    item.SetParent(transform);
                } else {
                    item = transform.GetChild(i + itemIdArray.Length);
                }
                item.FindChildByName("ChipFlag").gameObject.SetActive(false);
                item.gameObject.SetActive(true);
                item.localPosition = Vector3.zero;
                item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                SpriteRenderer spriteRenderer = item.GetComponent<SpriteRenderer>();
                spriteRenderer.color = new Color(1, 1, 1, 1);
                //只有两种情况，金币或银币
                int itemId = i < coinCount ? 4040 : 4000;
                spriteRenderer.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(itemId));
                //动画实现
                Sequence mySequence = DOTween.Sequence().SetId("BossDropItemSequence");
                float popHeight = Random.Range(minPopupHight, maxPopupHight);
                float toX = Random.Range(left, right);
                float randomTime = Random.Range(0.3f, 1.2f);
                // The fall starts once the pop finishes, under the sequence's id so pause and exit
                // reach it. The pop waits a random 0.3 to 1.2 s before starting.
                mySequence.Append(item.DOLocalMoveY(popHeight, 0.2f).SetEase(Ease.OutCubic).SetDelay(randomTime).OnComplete(() => {
                    item.DOLocalMoveY(-5, 1f).SetEase(Ease.InCubic).SetId("BossDropItemSequence");
                }));
                // Join runs the 0.8 s sideways move alongside the pop rather than after it.
                mySequence.Join(item.DOLocalMoveX(toX, 0.8f));
            }
        }


        private void ExitSpaceGetDropItemsAction() {
            // Kills the tweens first without completing them, so they stop where they are and
            // cannot overwrite the move to the role.
            DOTween.Kill("BossDropItemSequence", false);
            transform.position = RoleController.Instance.transform.position + new Vector3(0, 5, 0);
            BossSpace.Instance.ExitSpaceGetDropItemsAction -= ExitSpaceGetDropItemsAction;
            // String-started coroutines can only be stopped by name, so both calls use the name
            // and restarting never runs two copies.
            StopCoroutine("ItemFollowRoleIE");
            StartCoroutine("ItemFollowRoleIE");
        }

        /// <summary>
        /// 移回角色身上的协程
        /// </summary>
        /// <returns></returns>
        private IEnumerator ItemFollowRoleIE() {
            // After a 0.8 s pause, follows for 2 s of fixed-step time. Paused steps do not add to
            // curTime.
            yield return new WaitForSeconds(0.8f);
            float followTime = 2f;
            float curTime = 0;
            bool isMoveParent = true;
            Vector3 followSpeed = new Vector3(8f, 3f, 16f);

            while (curTime < followTime) {
                curTime += Time.fixedDeltaTime;
                // Recomputed each step, so the items chase a moving role.
                Vector3 targetPos = RoleController.Instance.transform.position + new Vector3(0.8f, 0.6f, -1);
                // The switch is one-way: the whole group moves until it comes within 3 units, then
                // each child homes in on its own.
                if (isMoveParent && Vector3.Distance(transform.position, targetPos) < 3f) {
                    isMoveParent = false;
                }
                if (isMoveParent) {
                    Vector3 tempPos;
                    // Mathf.Lerp clamps t. With a fixedDeltaTime of 0.02, each step closes 16% of
                    // the gap on X, 6% on Y and 32% on Z.
                    tempPos.x = Mathf.Lerp(transform.position.x, targetPos.x, followSpeed.x * Time.fixedDeltaTime);
                    tempPos.y = Mathf.Lerp(transform.position.y, targetPos.y, followSpeed.y * Time.fixedDeltaTime);
                    tempPos.z = Mathf.Lerp(transform.position.z, targetPos.z, followSpeed.z * Time.fixedDeltaTime);
                    transform.position = tempPos;
                } else {
                    for (int i = 0; i < transform.childCount; i++) {
                        // A child within 0.4 of the target is hidden; the others close 12 ×
                        // fixedDeltaTime of their gap each step.
                        if (Vector3.Distance(transform.GetChild(i).position, targetPos) < 0.4f) {
                            transform.GetChild(i).gameObject.SetActive(false);
                        }
                        if (transform.GetChild(i).gameObject.activeInHierarchy) {
                            transform.GetChild(i).position = Vector3.Lerp(transform.GetChild(i).position, targetPos, 12f * Time.fixedDeltaTime);
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
                while (isPause) { //暂停游戏时，物品不进行移动或者隐藏
                    yield return new WaitForFixedUpdate();
                }
            }
            // When time runs out, every child and the group are hidden, whether or not they
            // arrived.
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 求圆上一点位置
        /// </summary>
        /// <param name="center">中心点</param>
        /// <param name="radius">半径</param>
        /// <param name="theta">角度（弧度制）</param>
        /// <returns></returns>
        private Vector3 CalculateAngleToPoint(Vector3 center, float radius, float theta) {
            // Z is always 0. For example, a center at the origin, radius 1 and theta π/2 give (0,
            // 1, 0).
            return new Vector3(center.x + radius * Mathf.Cos(theta), center.y + radius * Mathf.Sin(theta), 0);
        }

    }
}
