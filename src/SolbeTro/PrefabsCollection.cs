/*
 * Finds prefabs by name in inspector-filled arrays and instantiates a fresh copy; because of
 * ExecuteInEditMode it also runs in the editor. For items, it reads the model and effect rows for
 * the item's itemDataId from the item CSV data and builds each part. A part is a model prefab, a
 * sprite from the icon named in the Item config table, or an audio id copied onto an AudioProp.
 * Each built part goes under the item's Model or Effect child at the row's local position,
 * rotation and scale.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 根据名称获取预设中对应的模型
    /// </summary>
    [ExecuteInEditMode]
    public class PrefabsCollection : MonoBehaviour
    {
        public bool refreshRoadPrefabs = false;
        public bool refreshItemPrefabs = false;
        public bool refreshPrefabs = false;

        /// <summary>
        /// Item prefabs.
        /// </summary>
        public Transform[] itemPrefabs;
        /// <summary>
        /// Item models.
        /// </summary>
        public Transform[] itemModels;
        /// <summary>
        /// Item effect.
        /// </summary>
        public Transform[] itemEffect;

        public Transform[] roadprefabs;

        /// <summary>
        /// 根据名称递归地获取预设中对应的Item
        /// </summary>
        /// <returns><c>true</c>, if transform by name was getted, <c>false</c> otherwise.</returns>
        /// <param name="name">父级对象名称</param>
        public Transform getItemTransformByName(string name)
        {
            // Linear scan by name: the first match is instantiated and returned, and no match
            // gives null.
            for (int i = 0; i < itemPrefabs.Length; i++)
            {
                // An exception while building logs the name, and the scan moves on to later
                // prefabs, ending in null if none of them matches.
                try
                {
                    //如果查找到给定名字的预设则实例化一份
                    if (itemPrefabs[i].name == name)
                    {
                        Transform item = Transform.Instantiate(itemPrefabs[i]);
                        ItemBase itemBase;
                        // Prefabs without an ItemBase come back as plain copies.
                        if ((itemBase = item.GetComponent<ItemBase>())!= null)
                        {
                            ItemModelsInfo[] itemModelsInfo = CsvDataBase<ItemData>.Instance.GetModelsInfo(itemBase.itemDataId);
                            ItemEffectInfo[] itemEffectInfo = CsvDataBase<ItemData>.Instance.GetEffectInfo(itemBase.itemDataId);
                            //获取 物体位置信息
                            for (int j = 0; j < itemModelsInfo.Length; j++)
                            {
                                // A row counts if it has a Name, or if it is an Image row, whose
                                // sprite comes from ItemId instead.
                                if (string.IsNullOrEmpty(itemModelsInfo[j].Name) == false || itemModelsInfo[j].AssetType == AssetType.Image.ToString())
                                {
                                    Transform target = null;
                                    // Each counted row overwrites assetType, so the item keeps the
                                    // last row's type. An AssetType string that names no enum
                                    // value throws and lands in the catch.
                                    item.GetComponent<ItemBase>().assetType = (AssetType)System.Enum.Parse(typeof(AssetType), itemModelsInfo[j].AssetType);
                                    if (item.GetComponent<ItemBase>().assetType == AssetType.Model)
                                    {
                                        target = getModelByName(itemModelsInfo[j].Name);
                                    }
                                    else if (item.GetComponent<ItemBase>().assetType == AssetType.Image)
                                    {
                                        target = getImage(itemModelsInfo[j].ItemId.ToInt());
                                    }
                                    else if (item.GetComponent<ItemBase>().assetType == AssetType.Audio)
                                    {
                                        // Audio rows make no object; they hand the row's Name to
                                        // the item's AudioProp, whose pickup turns it into a
                                        // sound.
                                        if (item.GetComponent<AudioProp>() != null)
                                        {
                                            item.GetComponent<AudioProp>().audioId = itemModelsInfo[j].Name;
                                        }
                                    }

                                    if (target != null)
                                    {
                                        // Without a Model child the part stays at the scene root,
                                        // where its local values act as world values.
                                        Transform parent = item.FindChildByName("Model");
                                        if(parent!= null)
                                            target.SetParent(parent);
                                        target.localPosition = itemModelsInfo[j].LocalPos;
                                        target.localEulerAngles = itemModelsInfo[j].LocalRot;
                                        target.localScale = itemModelsInfo[j].LocalScal;
                                    }
                                }
                            }

                            //获取 特效位置信息
                            for (int j = 0; j < itemEffectInfo.Length; j++)
                            {
                                if (string.IsNullOrEmpty(itemEffectInfo[j].Name) == false)
                                {
                                    Transform target = getEffectByName(itemEffectInfo[j].Name);
                                    if (target != null)
                                    {
                                        // Effects are placed the same way under the Effect child.
                                        Transform parent = item.FindChildByName("Effect");
                                        if(parent!= null)
                                            target.SetParent(parent);
                                        target.localPosition = itemEffectInfo[j].LocalPos;
                                        target.localEulerAngles = itemEffectInfo[j].LocalRot;
                                        target.localScale = itemEffectInfo[j].LocalScal;
                                    }
                                }
                            }
                        }
                        return item;
                    }
                }
                catch
                {
                    Debug.LogError("error in  " + name);
                }
            }
            return null;
        }

        /// <summary>
        /// The same first-match lookup over roadprefabs, with no ItemBase step.
        /// </summary>
        public Transform getRoadTransformByName(string name)
        {
            for (int i = 0; i < roadprefabs.Length; i++)
            {
                //如果查找到给定名字的预设则实例化一份
                if (roadprefabs[i].name == name)
                {
                    return Transform.Instantiate(roadprefabs[i]);
                }
            }
            return null;
        }

        public Transform getModelByName(string name)
        {
            for (int i = 0; i < itemModels.Length; i++)
            {
                //如果查找到给定名字的预设则实例化一份
                if (itemModels[i].name == name)
                {
                    return Transform.Instantiate(itemModels[i]);
                }
            }
            return null;
        }

        public Transform getImage(int itemId)
        {
            // Reads the Icon path from this id's row in the Item config table; an unknown id
            // throws, which getItemTransformByName catches.
            Dictionary<int, Dictionary<string, string>> itemTable = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            string iconPath = itemTable[itemId]["Icon"];
            // Keeps the text after the last slash, so "UI/Icon/coin" gives "coin"; a path with no
            // slash stays whole because LastIndexOf returns -1.
            iconPath = iconPath.Substring( iconPath.LastIndexOf('/') + 1 , iconPath.Length - iconPath.LastIndexOf('/') - 1);
            return getImageByName(iconPath);
        }

        public Transform getImageByName(string name)
        {
            //Load ImageLoad
            if(GameObject.Find("ImageLoad")!=null){
                ImageLoad imageLoad = GameObject.Find("ImageLoad").GetComponent<ImageLoad>();
                //Create new GameObject
                GameObject go = new GameObject(name);
                //And then Create
                SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
                // Assigns the sprite and then tests it; the transform is returned, with
                // sortingOrder 10, only when ImageLoad made a sprite.
                if(spriteRenderer.sprite = imageLoad.NewSprite(name))
                {
                    Transform item = go.transform;
                    spriteRenderer.sortingOrder = 10;
                    return item;
                }
                return null;
            }
            return null;
        } 

        public Transform getEffectByName(string name)
        {
            for (int i = 0; i < itemEffect.Length; i++)
            {
                //如果查找到给定名字的预设则实例化一份
                if (itemEffect[i].name == name)
                {
                    return Transform.Instantiate(itemEffect[i]);
                }
            }
            return null;
        }
    }
}
