/*
 * A sub-options window that only forwards open and close to its base class.
 */
using UnityEngine;
public class OptionsVideoWindow : SubOptionsWindow {
    public override void OnOpen() {
        base.OnOpen();
    }
    public override void OnClose() {
        base.OnClose();
    }
}
