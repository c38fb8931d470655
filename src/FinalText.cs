/*
 * Fills the ending screen with a congratulation that includes the player name stored in
 * PlayerPrefs, and offers a return to the menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class FinalText : AudioManager
{
    [SerializeField] private TextMeshProUGUI finalText;
    [SerializeField] private GameObject loader;
    public bool fimBom;
    private void Start()
    {
        finalText.text = "PARABÉNS "+ PlayerPrefs.GetString("NOME_JOGADOR")+"!!!. Inúmeras vendas com sucesso, volte para o menu e continue treinando suas habilidades de venda e de matemática. \n VAMOS!!";
    }

    public void BackToMenu()
    {
        // Clears the stored error count before loading the menu through a freshly spawned Loader.
        PlayerPrefs.SetInt("erros", 0);
        Instantiate(loader).GetComponent<Loader>().ChangeScene(Loader.Scenes.Menu, false, Loader.Cities.CIDADE_1);
    }
}
