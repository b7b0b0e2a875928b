/*
 * Drives the puzzle components through their public methods and checks the results. Rewards are
 * recorded through events that append to a shared list, and the tests also check sounds, button
 * positions and inventory contents. The tests cover the two-combination button puzzle, the
 * item-gated rewards (candle, item collection, board removal and a log message) and the TMP input
 * validators.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Builds an event whose only listener appends name to fired, so a test can assert which reward
    /// actions ran and in what order by comparing the list.
    /// </summary>
    static UnityEvent Count(List<string> fired, string name)
    {
        var e = new UnityEvent();
        e.AddListener(() => fired.Add(name));
        return e;
    }

    [Fact]
    public void ButtonCombinationsRewardTheFirstMatchAndResetOnAWrongOne()
    {
        Engine.Reset("Game");
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetFloat("volumeMusic", 1);
        var b1 = World.Make("B1", active: true);
        var b2 = World.Make("B2", active: true);
        var b3 = World.Make("B3", active: true);
        var fired = new List<string>();
        var g = World.Make("Enigma");
        var open = g.Sound();
        var press = g.Sound();
        var enigma = g.With<EnigmaButtons>("standardAnimation", true, "buttons1", new[] { b1, b2 }, "buttons2", new[] { b2, b1 },
            "rewardAction1", Count(fired, "one"), "rewardAction2", Count(fired, "two"));
        g.On();
        Engine.Frame();

        // b3 belongs to neither combination, so this press is a wrong input: the press sound
        // starts and, one frame later, b3 has moved forward along z.
        enigma.buttonPressed(b3);
        Assert.True(press.isPlaying);
        Engine.Frame();
        Assert.True(b3.transform.position.z > 0);
        // These presses land while b3 is still pushed in and are expected to have no effect: after
        // a second nothing has fired and b3 is back at z = 0.
        enigma.buttonPressed(b1);
        enigma.buttonPressed(b2); // before the buttons rise again
        Engine.Run(1);
        Assert.Empty(fired);
        Assert.Equal(0f, b3.transform.position.z, 3);

        // b2 then b1 matches buttons2, so only rewardAction2 fires, and the open sound is not
        // playing yet with one combination solved.
        enigma.buttonPressed(b2);
        enigma.buttonPressed(b1);
        Assert.Equal(new[] { "two" }, fired);
        Assert.False(open.isPlaying);
        // Waiting a second lets the buttons rise again before the other combination is entered;
        // once both have fired, the open sound plays.
        Engine.Run(1);
        enigma.buttonPressed(b1);
        enigma.buttonPressed(b2);
        Assert.Equal(new[] { "two", "one" }, fired);
        Assert.True(open.isPlaying);

        // without the standard animation the buttons neither move nor sound
        var plain = World.Make("EnigmaPlain");
        // Sounds are added in the same order as on Enigma, and only the second one is checked.
        plain.Sound();
        var silent = plain.Sound();
        var still = plain.With<EnigmaButtons>("buttons1", new[] { b1, b2 });
        plain.On();
        Engine.Run(1);
        // Entering buttons1 on an instance without standardAnimation: half a second later no sound
        // plays and b1 is still at z = 0.
        still.buttonPressed(b2);
        still.buttonPressed(b1);
        Engine.Run(0.5f);
        Assert.False(silent.isPlaying);
        Assert.Equal(0f, b1.transform.position.z, 3);
    }

    [Fact]
    public void CandleCollectionAndRemovalNeedTheirItems()
    {
        Engine.Reset("Game");
        PlayerPrefs.SetInt("sound", 1);
        var hud = World.Inventory();
        var candle = World.Item("Candle12");
        var match = World.Item("Fiammifero");
        var fired = new List<string>();
        var torch = World.Make("Torcia");
        var torchNoise = torch.Sound();
        var candela = torch.With<CandelaEnigma>("ListaEnigma", new List<GameObject> { candle, match }, "rewardFinale", Count(fired, "torch"));
        torch.On();
        Engine.Frame();

        // Only the candle is held, so TryCandela must not fire, because the reward needs every
        // item in ListaEnigma.
        hud.inventory.items.Add(candle);
        candela.TryCandela();
        Assert.Empty(fired);
        hud.inventory.items.Add(match);
        // With both items held the reward fires once, the torch sound plays and both items are
        // taken from the inventory.
        candela.TryCandela();
        Assert.Equal(new[] { "torch" }, fired);
        Assert.True(torchNoise.isPlaying);
        Assert.Empty(hud.inventory.getItems());
        hud.inventory.items.AddRange(new[] { candle, match });
        // After RemoveReply the same items no longer trigger the reward, so fired keeps its single
        // entry.
        candela.RemoveReply();
        candela.TryCandela();
        Assert.Single(fired);

        var head = World.Item("Testa martello");
        var body = World.Item("Corpo martello");
        var hammer = World.Item("MartelloEnigma");
        var collection = World.Make("Banco").With<ObjectCollection>("ListaEnigma", new List<GameObject> { head, body },
            "reward", hammer, "rewardFinale", Count(fired, "hammer"));
        collection.gameObject.On();
        // ObjectCollection fires only after both head and body are held; it then adds the reward
        // item and takes the parts away.
        hud.inventory.items.Add(head);
        collection.checkList();
        Assert.Single(fired);
        hud.inventory.items.Add(body);
        collection.checkList();
        Assert.Equal("hammer", fired[1]);
        Assert.Contains(hammer, hud.inventory.getItems());
        Assert.DoesNotContain(head, hud.inventory.getItems());

        var boards = World.Make("Assi", active: true);
        var wall = World.Make("Muro");
        var hammerNoise = wall.Sound();
        var remover = wall.With<RemoveObj>("obj", boards, "requiredItem", hammer, "hammer", hammerNoise, "onRemove", Count(fired, "removed"));
        wall.On();
        // Without the required hammer, remove() leaves the boards in place and fires nothing, even
        // after a frame.
        hud.inventory.RemoveItem(hammer);
        remover.remove();
        Engine.Frame();
        Assert.True(boards != null);
        Assert.Equal(2, fired.Count);
        // With the hammer held, the hammer sound plays and onRemove fires at once, while the
        // boards only read as destroyed after the next frame.
        hud.inventory.items.Add(hammer);
        remover.remove();
        Assert.True(hammerNoise.isPlaying);
        Assert.Equal("removed", fired[2]);
        Engine.Frame();
        Assert.True(boards == null);

        var logged = new List<string>();
        // Log messages are captured so the text that prova writes for the given item can be
        // checked.
        Application.logMessageReceived += (text, stack, type) => logged.Add(text);
        World.Make("Libro", active: true).AddComponent<EnigmaSotterranei2>().prova(World.Item("Pulsante3"));
        Assert.Contains("Stai interagendo col pulsante Pulsante3", logged);
    }

    [Fact]
    public void ValidatorsKeepDigitsAndFormatAPhoneNumber()
    {
        var digits = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        string text = "";
        int pos = 0;
        // An accepted digit is returned and appended to text, and pos advances by one; a rejected
        // character returns (char)0.
        Assert.Equal('7', digits.Validate(ref text, ref pos, '7'));
        Assert.Equal("7", text);
        Assert.Equal(1, pos);
        Assert.Equal((char)0, digits.Validate(ref text, ref pos, 'x'));

        var phone = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        text = "";
        pos = 0;
        // Typing ten digits one at a time builds the formatted number, so 5551234567 becomes (555)
        // 123-4567; a letter is then rejected and leaves the text unchanged.
        foreach (char c in "5551234567") phone.Validate(ref text, ref pos, c);
        Assert.Equal("(555) 123-4567", text);
        Assert.Equal((char)0, phone.Validate(ref text, ref pos, 'a'));
        Assert.Equal("(555) 123-4567", text);
    }
}
