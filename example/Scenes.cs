// The host's part of each scene: there are no scene files here, so each scene's objects are built as the scene would hold them.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Login": Login(); break;
            case "CreateAccount": CreateAccount(); break;
            case "Servers": Servers(); break;
            case "ServerLogin": Add<WindsLogin>("WindsLogin"); break;
            case "QuickResume": Add<QuickResumeUIScript>("Canvas"); Add<QuickResumeScript>("QuickResume"); break;
            case "CharacterSelect": CharacterSelect(); break;
            case "CreateCharacter": CreateCharacter(); break;
            default: if (!ZoneScene(scene)) Debug.LogWarning("The host builds no scene named " + scene); break;
        }
    }

    /// <summary>A root object carrying one script; its engine-typed fields are filled as the scene's would be.</summary>
    static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>Prefabs are assets, not scene objects: they sit under an inactive holder, so only their clones run.</summary>
    static GameObject prefabs;
    static GameObject Prefab(string name)
    {
        if (prefabs == null) { prefabs = new GameObject("Prefabs"); prefabs.SetActive(false); }
        GameObject prefab = new GameObject(name);
        prefab.transform.SetParent(prefabs.transform);
        return prefab;
    }

    static void Login()
    {
        Add<Communicator>("Communicator");
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        LoginScreenUIScript login = canvas.AddComponent<LoginScreenUIScript>();
        // The options panel starts closed.
        login.optionsPanel.SetActive(false);
        OptionsPanelUIScript options = login.optionsPanel.AddComponent<OptionsPanelUIScript>();
        options.touchSBSizeSlider.minValue = 0.2f;
        options.zoomSlider.minValue = 5f;
        options.zoomSlider.maxValue = 20f;
        options.resolutionDropdown.captionText = new GameObject("Label").AddComponent<UnityEngine.UI.Text>();
        options.resolutionDropdown.captionText.transform.SetParent(options.resolutionDropdown.transform);
        options.qualityDropdown.captionText = new GameObject("Label").AddComponent<UnityEngine.UI.Text>();
        options.qualityDropdown.captionText.transform.SetParent(options.qualityDropdown.transform);
        Options(options);
        canvas.SetActive(true);
    }

    static void Servers()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        ServersScreenUIScript servers = canvas.AddComponent<ServersScreenUIScript>();
        servers.serverPanelPrefab = Prefab("ServerPanel");
        servers.serverPanelPrefab.AddComponent<ServerPanelScript>();
        canvas.SetActive(true);
    }

    static void CreateAccount()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        CreateAccountUIScript create = canvas.AddComponent<CreateAccountUIScript>();
        // Each field's status is checked as it is typed.
        create.fnameInput.onValueChanged.AddListener(_ => create.CheckFirstName());
        create.lnameInput.onValueChanged.AddListener(_ => create.CheckLastName());
        create.emailInput.onValueChanged.AddListener(_ => create.CheckUsername());
        create.passwordInput.onValueChanged.AddListener(_ => create.CheckPassword());
        create.passwordConfirmationInput.onValueChanged.AddListener(_ => create.CheckPassword());
        create.nicknameInput.onValueChanged.AddListener(_ => create.CheckNickName());
        canvas.SetActive(true);
    }
}
