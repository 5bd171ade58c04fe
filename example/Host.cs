using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: it makes the PlayerData object, registers the scenes, loads
/// one, and turns typed lines into clicks, frames and a printed screen.
/// </summary>
public static class Host
{
    public static void Start(string scene, int tutorialLevel)
    {
        EngineHost.Reset();

        // The menu scene's own PlayerData object would be kept across scenes in the same way.
        PlayerData playerData = new GameObject("PlayerData").AddComponent<PlayerData>();
        for (int i = 1; i <= 3; i++)
        {
            playerData.AddNewAvatar(new Sprite("avatar " + i));
            PlayerData.Gift gift = new PlayerData.Gift();
            gift.giftSprite = new Sprite("gift " + i);
            playerData.gifts.Add(gift);
        }
        foreach (PlayerData.VIPLevelInfo vipLevelInfo in playerData.vipLevelsInfos)
        {
            vipLevelInfo.avatar = new Sprite("vip " + vipLevelInfo.name);
        }

        Scenes.tutorialLevel = tutorialLevel;
        EngineHost.scenes["game"] = Scenes.BuildGame;
        EngineHost.scenes["tutorial"] = Scenes.BuildTutorial;
        EngineHost.scenes["menu"] = Scenes.BuildMenu;
        EngineHost.scenes["basics"] = Scenes.BuildBasics;
        EngineHost.scenes["sequences"] = Scenes.BuildSequences;
        EngineHost.LoadScene(scene);
        // The first frame runs Start, as the engine's first frame would.
        EngineHost.Run(EngineHost.FrameTime);
    }

    /// <summary>
    /// Runs one typed line and returns what it prints.
    /// </summary>
    public static string Execute(string line)
    {
        if (line == "show")
        {
            return Show();
        }
        if (line.StartsWith("wait "))
        {
            EngineHost.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            return "";
        }
        return Click(line) ? "" : "No active button " + line + "\n";
    }

    public static bool Click(string name)
    {
        GameObject buttonGO = Find(name);
        Button button = buttonGO ? buttonGO.GetComponent<Button>() : null;
        if (button == null || !button.interactable)
        {
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    public static GameObject Find(string name)
    {
        return EngineHost.objects.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Each active object that shows something: a Text's text, a visible Image's sprite, or for an
    /// object with neither its position, rotation and scale; then the active buttons.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        StringBuilder buttons = new StringBuilder("Buttons:");
        foreach (GameObject gameObject in EngineHost.objects)
        {
            if (!gameObject.activeInHierarchy)
            {
                continue;
            }
            Text text = gameObject.GetComponent<Text>();
            Image image = gameObject.GetComponent<Image>();
            Button button = gameObject.GetComponent<Button>();
            if (text != null)
            {
                if (text.text.Length > 0)
                {
                    screen.AppendLine(gameObject.name + ": " + text.text);
                }
            }
            else if (image != null)
            {
                if (image.sprite && image.color.a > 0 && image.fillAmount > 0)
                {
                    screen.AppendLine(gameObject.name + ": " + image.sprite.name);
                }
            }
            else if (button == null)
            {
                Transform transform = gameObject.transform;
                screen.AppendLine(gameObject.name + ": position " + transform.position + " rotation " + transform.eulerAngles + " scale " + transform.localScale);
            }
            if (button != null && button.interactable)
            {
                buttons.Append(" " + gameObject.name);
            }
        }
        return screen.Append(buttons).AppendLine().ToString();
    }
}
