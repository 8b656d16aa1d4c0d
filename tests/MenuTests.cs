/*
 * Builds the pause menu, the item window, world items and the skill pointer from bare GameObjects,
 * feeds them key taps or direct arrow calls, and checks visibility, time scale, texts and pointer
 * positions. ItemWindow wires one pouch, eight slot images, eight sprites and two texts into an
 * ItemWIndowScript, and both item-window tests share it. Tap holds a key for one frame and
 * releases it on the next, so consecutive taps count as separate presses.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Jobs 27 to 31: the pause menu, its navigation, the item window, item pickup and the skill pointer.
public class MenuTests
{
    // A key pressed for one frame, then released.
    static void Tap(KeyCode key)
    {
        Host.Step(key);
        Host.Step();
    }

    [Fact]
    public void EOpensThePausedMenuAndClosesIt()
    {
        Host.Reset();
        var menu = Obj("Menu", 0, 0);
        menu.SetActive(false);
        Obj("Opener", 0, 0).AddComponent<OpenMenueScript>().Set("menueObject", menu);
        // E pauses by setting timeScale to 0. The empty step releases E, so the second E is a new
        // press that closes the menu and sets the scale back to 1.
        Host.Step(KeyCode.E);
        Assert.True(menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Host.Step();
        Host.Step(KeyCode.E);
        Assert.False(menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    static (ItemManagerScript items, ItemWIndowScript window, Image[] images, Sprite[] sprites, Text name, Text explanation) ItemWindow()
    {
        var items = Obj("ItemPorch", 0, 0, null, "ItemPorch").AddComponent<ItemManagerScript>();
        // Slot i sits at x = i, and sprite i-1 is named Item i, so sprites[1] belongs to item 2.
        var images = Enumerable.Range(1, 8).Select(i => Obj("Slot" + i, i, 0).AddComponent<Image>()).ToArray();
        var sprites = Enumerable.Range(1, 8).Select(i => new Sprite { name = "Item" + i }).ToArray();
        var name = Obj("Name", 0, 0).AddComponent<Text>();
        var explanation = Obj("Explanation", 0, 0).AddComponent<Text>();
        var window = Obj("ItemWindow", 0, 0).AddComponent<ItemWIndowScript>().Set("itemManagerScript", items).Set("itemImage", images)
            .Set("itemSprites", sprites).Set("nameText", name).Set("explanationText", explanation);
        return (items, window, images, sprites, name, explanation);
    }

    [Fact]
    public void MenuMovesBetweenStatusAndItemAndInAndOutOfTheGrid()
    {
        Host.Reset();
        var status = Obj("StatusText", 0, 0).AddComponent<Text>();
        status.gameObject.AddComponent<PointedUIScript>();
        var item = Obj("ItemText", 0, 0).AddComponent<Text>();
        item.gameObject.AddComponent<PointedUIScript>();
        var statusWindow = Obj("StatusWindow", 0, 0);
        var (items, window, _, _, name, _) = ItemWindow();
        // Only item 6 is owned, so every other slot reads ???.
        items.GetItem(6);
        window.gameObject.SetActive(false);
        Obj("Menu", 0, 0).AddComponent<MenueControlScript>().Set("statusTextObject", status.gameObject).Set("itemTextObject", item.gameObject)
            .Set("itemWIndowObject", window.gameObject).Set("winodwObjects", new[] { statusWindow, window.gameObject });
        Host.Step();
        // On the first frame the pointed entry is red at size 75; an unpointed one is black at 60.
        Assert.Equal((Color.red, 75), (status.color, status.fontSize));
        // S moves to Item, which shows the item window and hides the status window; D then enters
        // the grid on an unowned slot.
        Tap(KeyCode.S);
        Assert.True(window.gameObject.activeSelf && !statusWindow.activeSelf);
        Assert.Equal((Color.red, 75, Color.black, 60), (item.color, item.fontSize, status.color, status.fontSize));
        Tap(KeyCode.D);
        Assert.Equal("???", name.text);
        // S and then D reach the owned item 6, and W moves back to an unowned slot while the
        // window stays open.
        Tap(KeyCode.S);
        Tap(KeyCode.D);
        Assert.Equal("Item 6", name.text);
        Tap(KeyCode.W);
        Assert.Equal("???", name.text);
        Assert.True(window.gameObject.activeSelf);
        // After A, A and W the menu is back on Status, with the windows swapped back.
        Tap(KeyCode.A);
        Tap(KeyCode.A);
        Tap(KeyCode.W);
        Assert.True(statusWindow.activeSelf && !window.gameObject.activeSelf);
        Assert.Equal((Color.red, 75), (status.color, status.fontSize));
    }

    [Fact]
    public void ItemWindowShowsOwnedItemsAndNamesThePointedSlot()
    {
        Host.Reset();
        var (items, window, images, sprites, name, explanation) = ItemWindow();
        items.GetItem(2);
        items.GetItem(8);
        Host.Step();
        // A slot shows its item's sprite only when the item is owned: items 2 and 8 fill indices 1
        // and 7.
        Assert.Equal(new[] { null, sprites[1], null, null, null, null, null, sprites[7] }, images.Select(i => i.sprite));
        // The first right arrow reads an unowned slot; the second reaches item 2.
        window.ReceiveInputRightArrow();
        Assert.Equal(("???", "??????"), (name.text, explanation.text));
        window.ReceiveInputRightArrow();
        Assert.Equal(("Item 2", "The second item."), (name.text, explanation.text));
        window.ReceiveInputDownArrow();
        Assert.Equal("???", name.text);
        // Three rights after the down move reach the owned item 8; the up and left moves then land
        // on an unowned slot.
        for (int i = 0; i < 3; i++) window.ReceiveInputRightArrow();
        Assert.Equal(("Item 8", "The eighth item."), (name.text, explanation.text));
        window.ReceiveInputUpArrow();
        window.ReceiveInputLeftArrow();
        Assert.Equal("???", name.text);
        // Deactivating the window clears both texts, and after reactivation two rights land on
        // item 2 again, so the pointer starts over.
        window.gameObject.SetActive(false);
        Assert.Equal(("", ""), (name.text, explanation.text));
        window.gameObject.SetActive(true);
        window.ReceiveInputRightArrow();
        window.ReceiveInputRightArrow();
        Assert.Equal("Item 2", name.text);
    }

    [Fact]
    public void TouchedItemsGoToThePouch()
    {
        Host.Reset();
        var pouch = Obj("Pouch", 0, 0, null, "ItemPorch").AddComponent<ItemManagerScript>();
        var player = Obj("Player", 0, 0, null, "Player");
        Box(player, 1, 1);
        // The item at x = 3 is taken on contact. Its flag is set in that frame, and the object is
        // gone a frame later; the == null check uses Unity's equality, which is true for destroyed
        // objects.
        var auto = Box(Obj("Item3", 3, 0), 1, 1, true).gameObject;
        auto.AddComponent<ItemScript>().Set("itemID", 3);
        var manual = Box(Obj("Item4", 6, 0), 1, 1, true).gameObject;
        // With autoGotten false, item 4 waits for F, so standing on it for 0.2 s does nothing.
        manual.AddComponent<ItemScript>().Set("itemID", 4).Set("autoGotten", false);
        Host.Step();
        player.transform.position = new Vector3(3, 0);
        Host.Step();
        Assert.True(pouch.GetIdentifiedFlag(3));
        Host.Step();
        Assert.True(auto == null);
        player.transform.position = new Vector3(6, 0);
        Host.Run(0.2f);
        Assert.False(pouch.GetIdentifiedFlag(4));
        Host.Step(KeyCode.F);
        Assert.True(pouch.GetIdentifiedFlag(4));
    }

    [Fact]
    public void SkillPointerWrapsSkipsEmptyCellsAndExplains()
    {
        Host.Reset();
        RectTransform Skill(string name, float x, float y)
        {
            var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rect.localPosition = new Vector3(x, y);
            return rect;
        }
        // A null cell is empty, and the pointer skips it.
        var rows = new[]
        {
            new SkillTextChildArray { childArray = new[] { Skill("A", 0, 0), Skill("B", 200, 0), null }, explainText = new[] { "a", "b", "" } },
            new SkillTextChildArray { childArray = new[] { Skill("C", 0, -100), null, Skill("D", 400, -100) }, explainText = new[] { "c", "", "d" } },
        };
        var explain = Obj("Explain", 0, 0).AddComponent<TextMeshProUGUI>();
        var pointer = new GameObject("Pointer", typeof(RectTransform));
        pointer.AddComponent<StatusWindowPointer>().Set("skillRectTransform", rows).Set("explainTextGUI", explain);
        Host.Step();
        // The pointer sits 170 to the left of the pointed cell: A at x = 0 puts it at -170, B at
        // 200 at 30, and D at 400 at 230.
        Assert.Equal((new Vector3(-170, 0), "a"), (pointer.transform.position, explain.text));
        // D from B reaches the empty third cell and wraps to A; A from A then wraps left to B.
        Tap(KeyCode.D);
        Tap(KeyCode.D);
        Assert.Equal("a", explain.text);
        Tap(KeyCode.A);
        Assert.Equal((new Vector3(30, 0), "b"), (pointer.transform.position, explain.text));
        // S from B would land on the second row's empty middle cell, so the pointer stays on B.
        Tap(KeyCode.S);
        Assert.Equal("b", explain.text);
        // A goes back to A, W wraps from the top row to C, and A from C wraps past the empty cell
        // to D.
        Tap(KeyCode.A);
        Tap(KeyCode.W);
        Assert.Equal("c", explain.text);
        Tap(KeyCode.A);
        Assert.Equal((new Vector3(230, -100), "d"), (pointer.transform.position, explain.text));
    }
}
