/*
 * Drives each scene of the game through Host by scene name and by text commands such as click,
 * type, wait, drag, call, slide, mouse and fire, then checks object state, PlayerPrefs and the
 * printed log. Play points Console at a new StringWriter and starts a scene. Run clears that
 * writer before its commands, so each result holds only what those commands printed. Get and Obj
 * find objects by name through Host.Find. All tests share one static world and PlayerPrefs, so
 * parallel runs are off, and several tests set prefs before Play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played as the player does, through the example host's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// Null until the first Play. Run dereferences it, so calling Run before any Play throws.
    /// </summary>
    private static StringWriter output;

    /// <summary>Loads the scene, runs the commands and returns what was printed.</summary>
    private static string Play(string scene, params string[] commands)
    {
        // Anything printed while the scene starts is wiped by the Clear in Run. Play therefore
        // returns only what the commands print, and a later read of output sees only what
        // followed.
        Console.SetOut(output = new StringWriter());
        Host.Start(scene);
        return Run(commands);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    private static string Run(params string[] commands)
    {
        // Clearing the builder instead of making a new writer keeps Console pointed at the same
        // object.
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Host.Do(command);
        return output.ToString();
    }

    private static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    private static GameObject Obj(string name) => Host.Find(name);

    [Fact]
    public void Menu_CreditsAndPlayerEditing()
    {
        Play("Menu", "click creditsBt");
        Assert.True(Obj("creditosGroup").activeSelf);
        Assert.False(Obj("menuGroup").activeSelf);
        Run("click backCreditsBt");
        Assert.False(Obj("creditosGroup").activeSelf);
        Assert.True(Obj("menuGroup").activeSelf);

        var edicao = Get<CanvasGroup>("edicaoJogadorGroup");
        // At 0.1 s the editor is mid-fade, with alpha inside 0.05 to 0.95 and no input taken;
        // after one more second the fade has finished.
        Run("click editingBt", "wait 0.1");
        Assert.InRange(edicao.alpha, 0.05f, 0.95f);
        Assert.False(edicao.interactable);
        Run("wait 1");
        Assert.Equal(1f, edicao.alpha);
        Assert.True(edicao.interactable);

        // Leaving by backEditBt is expected to undo the typed name and the chosen toggle and to
        // clear both choice flags.
        Run("type nomeJogadorTxt Ana", "click masculino", "click backEditBt");
        Assert.False(edicao.gameObject.activeSelf);
        Assert.Equal("", Get<TMP_InputField>("nomeJogadorTxt").text);
        Assert.False(Get<Toggle>("masculino").isOn);
        Assert.False(Get<MenuManager>("menuManager")._escolheuNome || Get<MenuManager>("menuManager")._escolheuGenero);
    }

    [Fact]
    public void Menu_PlayNeedsNameAndGender()
    {
        var popUp = Play("Menu", "click editingBt", "wait 1");
        // Pressing play with neither a name nor a gender plays the back-click sound and shows the
        // combined message. The popup is at full scale by 1.1 s and back at zero 0.6 s after
        // closing.
        Assert.Contains("[audio] sfx_ui_menu_click_volta_03", Run("click playBt", "wait 1.1"));
        Assert.Equal("Escolha a menina ou o menino.\n Além disso, digite um nome para seu personagem", Get<TextMeshProUGUI>("popUptext").text);
        Assert.Equal(1f, Obj("PopUpError").transform.localScale.x);
        Run("click closePopUpBt", "wait 0.6");
        Assert.Equal(0f, Obj("PopUpError").transform.localScale.x);

        Run("type nomeJogadorTxt Ana", "click playBt");
        Assert.Equal("Escolha a menina ou o menino.", Get<TextMeshProUGUI>("popUptext").text);
        // Typing with no text clears the name. Choosing masculino stores GENERO_JOGADOR 0 even
        // though play is refused for the missing name.
        Run("type nomeJogadorTxt", "click masculino", "click playBt");
        Assert.Equal(0, PlayerPrefs.GetInt("GENERO_JOGADOR"));
        Assert.Equal("Por favor, digite um nome para seu personagem", Get<TextMeshProUGUI>("popUptext").text);

        var music = Obj("backgroundAudio");
        // With both choices made, play saves the name, stores 1 for feminino, loads PreFase1 and
        // switches off the menu music object held from before the click.
        Assert.Contains("[scene] PreFase1", Run("type nomeJogadorTxt Bia", "click feminino", "click playBt"));
        Assert.Equal("Bia", PlayerPrefs.GetString("NOME_JOGADOR"));
        Assert.Equal(1, PlayerPrefs.GetInt("GENERO_JOGADOR"));
        Assert.False(music.activeSelf);
    }

    [Fact]
    public void Menu_QuitEndsTheProgram()
    {
        var quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Play("Menu", "click quitBt");
        // Removing the handler right away keeps later tests that quit from writing to this local.
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void ButtonSounds()
    {
        var o = Play("Menu", "enter creditsBt", "wait 0.2");
        Assert.Contains("[audio] sfx_ui_menu_hover_01", o);
        // Hovering scales the button to 1.1 within 0.2 s; the precision argument 3 compares to
        // three decimal places.
        Assert.Equal(1.1f, Obj("creditsBt").transform.localScale.x, 3);
        Assert.Contains("[audio] sfx_ui_menu_click_ida_01", Run("exit creditsBt", "wait 0.2", "click creditsBt"));
        Assert.Equal(1f, Obj("creditsBt").transform.localScale.x, 3);

        // With interactable false, neither hover nor click makes a sound or changes the scale.
        Get<Button>("backCreditsBt").interactable = false;
        Assert.DoesNotContain("[audio]", Run("enter backCreditsBt", "click backCreditsBt"));
        Assert.Equal(1f, Obj("backCreditsBt").transform.localScale.x);

        // The number passed picks the clip: 2 gives hover_02 and 3 gives click_volta_03.
        Assert.Contains("[audio] sfx_ui_menu_hover_02", Run("call menuManager Bt_HoverSounds 2"));
        Assert.Contains("[audio] sfx_ui_menu_click_volta_03", Run("call menuManager Bt_ClickSounds 3"));
        // Static_RandomHover is called between clearing and reading the output. It must print the
        // hover clip numbered one above its return value, so a return of 0 means hover_01.
        output.GetStringBuilder().Clear();
        Assert.Contains($"[audio] sfx_ui_menu_hover_0{AudioGeneral.Static_RandomHover() + 1}", output.ToString());
        Assert.Matches(@"\[audio\] sfx_ui_menu_click_ida_0[1-3]", Run("call audioGeneral Static_RandomClick"));
    }

    [Fact]
    public void SoundCatalogue()
    {
        // No commands run, so the error checked below can only come from the lookup of Trombeta.
        Play("Final");
        Assert.Equal(35, AudioManager.Instance.audioClips.Count);
        Assert.All(AudioManager.Instance.audioClips.Values, Assert.NotNull);
        Assert.Equal(1.377f, AudioManager.GetAudioClip("CompraMoedas").length, 3);

        // A missing clip name gives null and logs an error rather than throwing.
        Assert.Null(AudioManager.GetAudioClip("Trombeta"));
        Assert.Contains("[error] AudioClip Trombeta not found!", output.ToString());
    }

    [Fact]
    public void SellerTalksAndIsDismissed()
    {
        // Set before Play so the seller's line can include the player's name.
        PlayerPrefs.SetString("NOME_JOGADOR", "Ana");
        // By 7.1 s into PreFase1 the seller has spoken, and the scene group takes no input while
        // the chat box is up.
        Play("PreFase1", "wait 7.1");
        Assert.Equal("Ana, vamos pesar os itens?", Get<TextMeshProUGUI>("sellerTxt").text);
        Assert.True(Obj("sellerChatBox").activeSelf);
        Assert.False(Get<CanvasGroup>("sceneGroup").interactable);

        Run("click sellerBt");
        Assert.False(Obj("sellerChatBox").activeSelf);
        Assert.True(Get<CanvasGroup>("sceneGroup").interactable);
        // Dismissing the seller moves sellerManager under segundoLugar. SellerTalk 3 moves it back
        // under primeiroLugar and shows the doubt sprite.
        Assert.Equal("segundoLugar", Obj("sellerManager").transform.parent.name);

        Run("call sellerManager SellerTalk 3");
        Assert.Equal("doubt", Get<Image>("sourceImg").sprite.name);
        Assert.Equal("primeiroLugar", Obj("sellerManager").transform.parent.name);
        // Without a click, the chat box for talks 3 and 4 closes by itself within 7.1 s.
        Run("wait 7.1");
        Assert.False(Obj("sellerChatBox").activeSelf);
        Run("call sellerManager SellerTalk 4");
        Assert.True(Obj("sad").activeSelf);
        Run("wait 7.1");
        Assert.False(Obj("sellerChatBox").activeSelf);

        // Talk 2 ends the prefase: the click plays its fanfare and blocks the scene again. The
        // trailing wait drives the scene on with no further check.
        Assert.Contains("[audio] fan_prefase_concluida", Run("call sellerManager SellerTalk 2", "click sellerBt"));
        Assert.False(Get<CanvasGroup>("sceneGroup").interactable);
        Run("wait 2.1");
    }

    [Fact]
    public void BalanceTiltsTowardTheHeavierPan()
    {
        // The seller is dismissed first, since the scene group takes no input while the chat box
        // is up.
        Play("PreFase1", "click sellerBt");
        var beam = Obj("balance").transform;
        // With panela alone in slotOne the beam reads 15 degrees. A tilt the other way reads 345,
        // which is -15 wrapped into the 0 to 360 range of eulerAngles.
        Assert.Matches(@"\[audio\] sfx_game_balanca_0[1-7]", Run("drag panela slotOne", "wait 2.1"));
        Assert.Equal(15f, beam.eulerAngles.z, 3);
        // Equal within 0.0001 counts as level.
        Get<Prop>("peso1kg").weight = 1.00005f;
        // Reading level means panela's weight lies within 0.0001 of 1.00005.
        Run("drag peso1kg slotTwo", "wait 2.1");
        Assert.Equal(0f, beam.eulerAngles.z, 3);
        // Adding caneca makes slotTwo the heavier pan, so the beam turns to 345.
        Run("drag caneca slotTwo", "wait 2.1");
        Assert.Equal(345f, beam.eulerAngles.z, 3);
        // Taken out and dropped where no slot is, the prop goes back and leaves the pan.
        Run("drag caneca camel", "wait 2.1");
        Assert.Equal(0f, beam.eulerAngles.z, 3);
        Assert.Equal("canecaPlace", Obj("caneca").transform.parent.name);
    }

    [Fact]
    public void ItemTypesAndDiscoveredWeights()
    {
        Play("PreFase1");
        // The prop and its ghost both show the pa sprite. The weight label stays empty until
        // SetItemType with true reveals it.
        Assert.Equal("pa", Get<Image>("pa").sprite.name);
        Assert.Equal("pa", Get<Image>("paGhost").sprite.name);
        Assert.Equal(4f, Get<Prop>("pa").weight);
        Assert.Equal("", Get<TextMeshProUGUI>("paText").text);

        Run("call paPlace SetItemType pa true");
        // Revealing writes the weight with its unit, hides the text area and disables the weight
        // input; caneca reads in grams rather than kilograms.
        Assert.Equal("4 kg", Get<TextMeshProUGUI>("paText").text);
        Assert.False(Obj("paTextArea").activeSelf);
        Assert.False(Get<TMP_InputField>("paWeightArea").enabled);
        Run("call canecaPlace SetItemType caneca true");
        Assert.Equal("250 g", Get<TextMeshProUGUI>("canecaText").text);
    }

    [Fact]
    public void CamelShowsTheUnbalancedSpriteForTwoSeconds()
    {
        // ChangeSprite -1 shows the unbalanced camel with x scale -1; two seconds later the
        // balanced one is back.
        Play("PreFase1", "call camel ChangeSprite -1");
        Assert.True(Obj("camelNotBalanced").activeSelf);
        Assert.False(Obj("camelBalanced").activeSelf);
        Assert.Equal(-1f, Obj("camelNotBalanced").transform.localScale.x);
        Run("wait 2");
        Assert.False(Obj("camelNotBalanced").activeSelf);
        Assert.True(Obj("camelBalanced").activeSelf);
    }

    [Fact]
    public void PreFaseOutcome()
    {
        Play("PreFase2", "click sellerBt");
        // A camel sound plays within each 8.1 s while camelSound is true, and setting it false
        // silences the next interval.
        Assert.Contains("[audio] sfx_game_camelo_0", Run("wait 8.1"));
        Get<PreFaseManager>("preFaseManager").camelSound = false;
        Assert.DoesNotContain("camelo", Run("wait 8.1"));

        // A failed prefase plays its fanfare and then the ambience again, and stays in the scene.
        // End plays the success fanfare before loading Fase2.
        var o = Run("call preFaseAudioManager PreFaseSituation PreFaseFalha", "wait 2.1");
        Assert.True(o.IndexOf("[audio] fan_prefase_falha") < o.IndexOf("[audio] ambience_feira_gameplay"));
        Assert.DoesNotContain("[scene]", o);

        o = Run("call preFaseManager End", "wait 2.1");
        Assert.True(o.IndexOf("[audio] fan_prefase_concluida") < o.IndexOf("[scene] Fase2"));
    }

    [Fact]
    public void DayOutcome()
    {
        PlayerPrefs.SetString("NOME_JOGADOR", "Ana");
        // Both outcomes fire back to back. The 8.3 s wait stops 0.2 s short of 3.5 + 5 = 8.5 s, so
        // the next 0.3 s is what crosses the end of the day.
        var o = Play("Fase1", "call faseAudioManager FaseSituation FaseConcluida true", "call faseAudioManager FaseSituation FaseFalha false", "wait 8.3");
        Assert.Contains("[audio] fan_fase_concluida", o);
        // The day ends after the whole 3.5 s fanfare and the 5 s pause.
        Assert.DoesNotContain("[audio] sfx_ui_menu_click_volta_03", o);
        // The second outcome ends while transicao is set: the seller closes the day once, as a good day.
        Assert.Single(Run("wait 0.3").Split('\n'), l => l.StartsWith("[audio] sfx_ui_menu_click_volta_03"));
        // The good-day text names the player; clicking it plays the map theme and opens
        // mapManager.
        Assert.Contains("Ana", Get<TextMeshProUGUI>("sellerTxt").text);
        Assert.Contains("[audio] feiradebugigangas_mus_tema_mapa", Run("click sellerBt"));
        Assert.True(Obj("mapManager").activeSelf);

        // NextScene false is a bad day, and dismissing the seller reloads Fase2. NextScene true on
        // Fase3 leads to Final.
        Play("Fase2", "call faseManager NextScene false");
        Assert.Equal("Hoje foi bem difícil. Vamos tentar vender mais amanhã", Get<TextMeshProUGUI>("sellerTxt").text);
        Assert.Contains("[scene] Fase2", Run("click sellerBt", "wait 0.1"));

        Play("Fase3", "call faseManager NextScene true");
        Assert.StartsWith("Parabéns, Ana!", Get<TextMeshProUGUI>("sellerTxt").text);
        Assert.Contains("[scene] Final", Run("click sellerBt", "wait 0.1"));
    }

    [Fact]
    public void SalesSounds()
    {
        Play("Fase1");
        // By 1.4 s after a sale the ambience is back at full volume.
        Assert.Contains("[audio] sfx_game_compra_moedas", Run("call faseAudioManager SoldItens", "wait 1.4"));
        Assert.Equal(1f, Get<AudioSource>("ambienceAudio").volume);
        Assert.Contains("[audio] sfx_game_compra_cancelada", Run("call faseAudioManager WrongItens"));
    }

    [Fact]
    public void MapChoosesTheNextVillage()
    {
        // From Fase2 only caminho1 shows. Choosing vila2 plays a click and grows the popup to full
        // scale within 1 s.
        Play("Fase2", "call faseManager NextScene true", "click sellerBt");
        Assert.True(Obj("caminho1").activeSelf);
        Assert.False(Obj("caminho2").activeSelf);
        Assert.Contains("[audio] sfx_ui_menu_click_volta_02", Run("click vila2", "wait 1"));
        Assert.Equal(1f, Obj("popUp").transform.localScale.x);

        // The same village stays; a cancelled choice resets to it.
        Assert.DoesNotContain("[scene]", Run("click confirmarBt", "wait 0.6", "click vila3", "wait 1", "click cancelarBt", "wait 0.6", "click confirmarBt", "wait 0.6"));
        Assert.True(Obj("mapManager").activeSelf);
        Assert.Equal(0f, Obj("popUp").transform.localScale.x);

        // Only confirming a different village loads a scene: vila3 leads to PreFase3.
        Assert.Contains("[scene] PreFase3", Run("click vila3", "click confirmarBt", "wait 0.6"));
    }

    [Fact]
    public void CustomerFaces()
    {
        // Ordering shows the normal face at scale 2, talks from 1 s and is normal again by 3 s.
        // Angry after a new order shows bravo 2.1 s later.
        Play("Fase1", "call clients Ordering cliente");
        var cliente = Get<Image>("cliente");
        Assert.Equal("normal", cliente.sprite.name);
        Assert.Equal(2f, cliente.transform.localScale.x);
        Run("wait 1");
        Assert.Equal("falando", cliente.sprite.name);
        Run("wait 2");
        Assert.Equal("normal", cliente.sprite.name);

        Run("call clients Ordering cliente", "wait 1.1", "call clients Angry cliente", "wait 2.1");
        Assert.Equal("bravo", cliente.sprite.name);
    }

    [Fact]
    public void PausePanel()
    {
        Play("PreFase1", "click pauseBtn", "wait 0.2");
        Assert.Equal(1f, Obj("pauseSceneObj").transform.localScale.x);
        // The on/off button keeps the last slider volume: muting after 0.3 gives 0 and unmuting
        // restores 0.3. With the slider at 0, unmuting gives 0.5 instead.
        Run("slide volumeSlider 0.3", "click onOffVolumeBt");
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(Obj("somOn").activeSelf);
        Run("click onOffVolumeBt");
        Assert.Equal(0.3f, AudioListener.volume);
        Run("slide volumeSlider 0", "click onOffVolumeBt", "click onOffVolumeBt");
        Assert.Equal(0.5f, AudioListener.volume);
        Run("click backToGameBt", "wait 0.2");
        Assert.Equal(0f, Obj("pauseSceneObj").transform.localScale.x);

        // Restart reloads whichever scene is current, and backToMenuBt loads Menu, each within 1.1
        // s.
        Assert.Contains("[scene] PreFase1", Run("click restartBt", "wait 1.1"));
        Play("Fase2");
        Assert.Contains("[scene] Fase2", Run("click restartBt", "wait 1.1"));
        Assert.Contains("[scene] Menu", Run("click backToMenuBt", "wait 1.1"));
    }

    [Fact]
    public void FinalScreen()
    {
        PlayerPrefs.SetString("NOME_JOGADOR", "Ana");
        // Seeded with 3 so that the reset to 0 on leaving is visible.
        PlayerPrefs.SetInt("erros", 3);
        Play("Final");
        Assert.StartsWith("PARABÉNS Ana!!!", Get<TextMeshProUGUI>("finalText").text);
        Assert.Contains("[scene] Menu", Run("click backToMenuBt"));
        Assert.Equal(0, PlayerPrefs.GetInt("erros"));
    }

    [Fact]
    public void TargetShooting()
    {
        // The cursor is hidden and the crosshair follows the mouse, with pixel y 740 landing on
        // world y 2.
        Play("Alvos", "mouse 960 740", "wait 1");
        Assert.False(Cursor.visible);
        Assert.Equal(2f, Obj("crosshair").transform.position.y, 3);
        // Between the two points, turned toward its way: 180 going left, 0 going right.
        var target = Obj("target").transform;
        // Both bounds start at 0, so the range check still needs the target to pass 4.8 on each
        // side.
        var (least, most) = (0f, 0f);
        // 200 steps of 0.02 s give 4 s of motion, enough for the check below to see both ends.
        for (var frame = 0; frame < 200; frame++)
        {
            var x = target.position.x;
            Run("wait 0.02");
            // A step with no movement counts as going right and must read 0.
            Assert.Equal(target.position.x < x ? 180f : 0f, target.eulerAngles.y);
            (least, most) = (Math.Min(least, x), Math.Max(most, x));
        }
        Assert.True(least < -4.8f && most > 4.8f && least >= -5 && most <= 5);

        // Turns world x back into pixels (x times 100 plus 960) and takes off 5 pixels, aiming
        // 0.05 units left of the target's centre. The hole must be parented to the target, drawn
        // at sorting order 2 and gone after 5 s.
        Run($"mouse {target.position.x * 100 + 960 - 5} 740", "fire");
        var hole = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "bulletHole(Clone)");
        Assert.Equal(target, hole.transform.parent);
        Assert.Equal(2, hole.sortingOrder);
        Run("wait 5");
        // Relies on the bool conversion of UnityEngine.Object, which reads false once the object
        // is destroyed.
        Assert.False(hole);

        // Outside every collider: no hole.
        Run("mouse 0 0", "fire");
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "bulletHole(Clone)");
    }

    [Fact]
    public void Extensions_PickRandom()
    {
        var list = new List<string> { "a", "b", "c" };
        // The picked element is removed, leaving 2 of 3. PickRandom_Array only has to return one
        // of its members.
        var picked = list.PickRandomAndRemove();
        Assert.Equal(2, list.Count);
        Assert.DoesNotContain(picked, list);
        Assert.Contains(new[] { "x", "y" }.PickRandom_Array(), new[] { "x", "y" });
    }
}
