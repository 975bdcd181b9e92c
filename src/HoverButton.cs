/*
 * Makes a button that picks a chip value and stores it as UIManager.Instance.curChip. A click
 * calls SelectChip with this button's chips value. SelectChip works on every sibling under the
 * same parent: it clears their selected flags and, in most game types, resets their scale. It then
 * marks this button selected and scales it or moves the game's highlight, depending on
 * UIManager.Instance.gameType. In RT1, Update keeps GameR's chipHighlight on the selected chip
 * each frame. The selected flag also stops OnPointerExit from shrinking the chosen chip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler {
    /// <summary>
    /// Chip value sent to SelectChip when this button is clicked.
    /// </summary>
    public int chips;

    /// <summary>
    /// Set only by SelectChip, which clears it on every sibling before setting it here, so at most
    /// one chip under a parent is selected after each call.
    /// </summary>
    public bool selected { get; set; }

    private void Start() {
        // The lambda reads the chips field when the click happens, not when Start runs, so a later
        // change to chips is used.
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { SelectChip(chips); });
    }

    private void Update() {
        // Only RT1 has work to do each frame; other game types pass through the switch.
        switch (UIManager.Instance.gameType) {
            case UIManager.GameType.RT1:
                if (selected) {
                    // The highlight takes this chip's localPosition, so it lines up only if the
                    // highlight and the chips share the same parent space.
                    UIManager.Instance.game.GetComponent<GameR>().chipHighlight.localPosition =
                        transform.localPosition;
                }

                break;
        }
    }

    /// <summary>
    /// Only JEETO enlarges the chip on hover and calls the base handler; other game types ignore
    /// pointer entry.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        switch (UIManager.Instance.gameType) {
            case UIManager.GameType.JEETO:
                base.OnPointerEnter(eventData);
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        // Runs in every game type. The scale reset is skipped for the selected chip, so a selected
        // JEETO chip stays at 1.2.
        base.OnPointerExit(eventData);
        if (!selected) {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Game types not listed here do nothing, and curChip stays unchanged.
    /// </summary>
    internal void SelectChip(int chip) {
        switch (UIManager.Instance.gameType) {
            case UIManager.GameType.JEETO:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                // Every sibling, this one included, goes back to scale 1 and is deselected first,
                // so only this chip ends at 1.2.
                int len = transform.parent.childCount;
                for (int i = 0; i < len; i++) {
                    transform.parent.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
                    transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                selected = true;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                len = transform.parent.childCount;
                for (int i = 0; i < len; i++) {
                    transform.parent.GetChild(i).localScale = new Vector3(1f, 1f, 1f);

                    // Siblings without a HoverButton still get their scale reset but are skipped
                    // for the flag.
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>()) {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }
                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.SetActive(true);
                UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.position = transform.position;
                selected = true;
                break;
            case UIManager.GameType.GameS2W_P:
            case UIManager.GameType.GameS2W2_P:

                transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);

                // The REMOVE button is enabled only when seatBetDict holds at least one entry.
                if (UIManager.Instance.seatBetDict.Count > 0) {
                    UIManager.Instance.EnablePlayButton(GameUtil.ButtonType.REMOVE, true);
                }

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                len = transform.parent.childCount;

                for (int i = 0; i < len; i++) {
                    transform.parent.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>()) {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }
                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                // The GameSpinPrint highlight is turned on and placed at this chip's world
                // position.
                UIManager.Instance.game.GetComponent<GameSpinPrint>().chipHighLight.SetActive(true);
                UIManager.Instance.game.GetComponent<GameSpinPrint>().chipHighLight.transform.position = transform.position;
                selected = true;
                break;

            // GameJJ only records the chip and resets scales; no highlight object is moved.
            case UIManager.GameType.GameJJ:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                len = transform.parent.childCount;
                for (int i = 0; i < len; i++) {
                    transform.parent.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>()) {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }
                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                selected = true;
                break;

            case UIManager.GameType.RT1:
                // The other chips are deselected, so only this one moves the highlight in Update.
                len = transform.parent.childCount;
                for (int i = 0; i < len; i++) {
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>()) {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }
                }

                UIManager.Instance.curChip = chip;
                selected = true;
                // This sets the starting position, and Update then keeps the highlight on this
                // chip while it stays selected.
                UIManager.Instance.game.GetComponent<GameR>().SetChipHighLightPos(transform);
                break;
        }
    }
}
