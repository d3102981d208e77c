/*
 * Keeps a UI minimap of tracked objects around the main player. A request instantiates an icon
 * prefab under the container and stores it with its linked transform. Each frame, icons are placed
 * from the world XZ offset to the player times a fixed zoom. Cullable icons outside the
 * container's half-size are hidden, and icons can turn with their object's yaw. Other events
 * remove an icon or tint it gray. The player transforms are fetched lazily, so the map stays idle
 * until they exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Minimap : MonoBehaviour
{
    /// <summary>
    /// Describes one tracked object: its world transform, its icon, whether the icon turns with the
    /// object, and whether it may be hidden when off the map.
    /// </summary>
    class MiniMapIcon
    {
        public Transform linkedTF;
        public RectTransform rtf;
        public bool updateRotation;
        public bool cullable = true;

        public MiniMapIcon(Transform linkedObj, RectTransform rtf, bool updateRotation)
        {
            this.linkedTF = linkedObj;
            this.rtf = rtf;
            this.updateRotation = updateRotation;
        }
    }

    public Transform container;
    public RectTransform playerIcon;

    const float defaultZoom = 10f;

    RectTransform containerRTF;
    Transform playerTF;
    Transform playerAvatarTF;
    
    List<MiniMapIcon> listMiniMapIcon = new List<MiniMapIcon>();

    /// <summary>
    /// A null reply is not cached, so the next access asks again.
    /// </summary>
    Transform PlayerTF
    {
        get
        {
            if (playerTF == null)
            {
                playerTF = Req.Ins.Get(ZMCConst.GameEvent.AskForMainPlayerTF.ToString()) as Transform;
            }

            return playerTF;
        }
    }

    public Transform PlayerAvatarTF
    {
        get
        {
            if (playerAvatarTF == null)
            {
                playerAvatarTF =
                    Req.Ins.Get(ZMCConst.GameEvent.AskForMainPlayerAvatarTF.ToString()) as Transform;
            }

            return playerAvatarTF;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Req.Ins.RegisterHandle(
            ZMCConst.GameEvent.ReqReturn_DrawToMinimap.ToString(), OnReqDrawToMinimap, gameObject);
        
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnMinimapIconDestroy.ToString(), OnMinimapIconDestroy, gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.DrawGrayIconOnMiniMap.ToString(), DrawGrayIconOnMiniMap, gameObject);
    }

    private void DrawGrayIconOnMiniMap(object obj)
    {
        var victimeMTF = obj as Transform;
        
        // Find returns the first icon linked to the victim, so only that one is grayed.
        var viticmIcon = listMiniMapIcon.Find(item => item.linkedTF == victimeMTF);

        if (viticmIcon != null)
        {
            GrayOut(viticmIcon);
        }
    }

    void GrayOut(MiniMapIcon icon)
    {
        // If the icon has no Image, it keeps its color.
        var img = icon.rtf.transform.GetComponent<Image>();
        if (img != null)
        {
            img.color = Color.gray;
        }
    }
    private void OnMinimapIconDestroy(object data)
    {
        if (listMiniMapIcon.Count <= 0)
        {
            return;
        }
        var destroyedMTF = Parser.GetMinimapIconDestroy(data);
        // The scan runs from the newest icon and stops at the first match, so only one icon per
        // transform is removed.
        for (int i = listMiniMapIcon.Count - 1; i >= 0 ; i--)
        {
            if (listMiniMapIcon[i].linkedTF == destroyedMTF)
            {
                Destroy(listMiniMapIcon[i].rtf.gameObject);
                listMiniMapIcon.RemoveAt(i);
                break;
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (listMiniMapIcon.Count == 0)
        {
            return;
        }
        
        if (PlayerTF == null)
        {

            return;
        }
        
        if (PlayerAvatarTF == null)
        {

            return;
        }

        if (PlayerAvatarTF.hasChanged)
        {
            // World yaw is negated into UI z-rotation. For example, an avatar yaw of 90 gives a
            // player icon rotation of -90.
            playerIcon.eulerAngles =
                new Vector3(0, 0, -PlayerAvatarTF.eulerAngles.y);
        }
        
        for (int i = listMiniMapIcon.Count - 1; i >= 0; i--)
        {
            var icon = listMiniMapIcon[i];
            // The offset is measured from the player transform, not from the avatar.
            Vector3 delta = icon.linkedTF.position - PlayerTF.position;

            // For example, an object 3 m along x and 2 m along z from the player is placed at (30,
            // 20).
            var newLocal = new Vector2(delta.x, delta.z) * defaultZoom;
            if (containerRTF == null)
            {
                // The container's RectTransform is fetched on first use and then reused.
                containerRTF = container.GetComponent<RectTransform>();
            }

            if (icon.cullable)
            {
                // The bounds are half the container rect. For a 200x150 container, icons beyond
                // ±100 horizontally or ±75 vertically are hidden.
                float horMax = containerRTF.rect.width * .5f;
                float verMax = containerRTF.rect.height * .5f;

                if (newLocal.x > horMax || newLocal.x < -horMax ||
                    newLocal.y > verMax || newLocal.y < -verMax)
                {
                    icon.rtf.gameObject.SetActive(false);
                    // Hidden icons skip the position and rotation updates.
                    continue;
                }
                else
                {
                    icon.rtf.gameObject.SetActive(true);
                }
            } 
            else
            {
                icon.rtf.gameObject.SetActive(true);
            }

            icon.rtf.anchoredPosition = newLocal;
          
            if (icon.updateRotation)
            {
                float rotationY = icon.linkedTF.eulerAngles.y;
                icon.rtf.eulerAngles = new Vector3(0, 0, -rotationY);
            }
        }
    }

    object OnReqDrawToMinimap(object[] data)
    {
        Transform linkedMasterTF;
        GameObject minimapIconPf;
        bool updateRotation, cullable;
        
        Parser.GetMinimapData(data, out linkedMasterTF, out minimapIconPf, out updateRotation, out cullable);

        Transform t = Instantiate(minimapIconPf).transform;
        Utils.SetParent(t, container);
        var linkedRTF = t.GetComponent<RectTransform>();

        var miniMapIcon = new MiniMapIcon(linkedMasterTF, linkedRTF, updateRotation) {cullable = cullable};
        listMiniMapIcon.Add(miniMapIcon);
        // Replies true once the icon is created and registered.
        return true;
    }
}
