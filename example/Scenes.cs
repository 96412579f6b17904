// The scenes, built in code as the engine's scene files would hold them: every field that the
// scripts read is set, the buttons and events are wired, and the small level data is made here.
// Each scene is built under an inactive root, which is then activated; prefabs sit under a second
// root that stays inactive.
using System.Collections.Generic;
using System.IO;
using Shapes2D;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Counter for scene objects. Each UI call outside the prefab root takes the next multiple of
    /// 100 as its y, so the first scene object sits at y 100, the next at 200, and so on.
    /// </summary>
    static int row;
    /// <summary>
    /// Line counter for the prefab being built. PrefabRoot sets it back to zero, so each prefab
    /// counts its lines from its own root.
    /// </summary>
    static int prefabRow;
    /// <summary>
    /// Inactive root that holds every prefab template; Begin makes a new one for each scene.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// One sprite, shared by every article, writer picture and transition image that needs one
    /// here.
    /// </summary>
    static Sprite blank = new Sprite("Blank");

    /// <summary>
    /// A UI object. Scene objects each get a line of their own, 100 units apart; objects of a prefab
    /// sit on the odd lines just above its root, so that clones never share a line with the scene.
    /// </summary>
    static GameObject UI(string name, GameObject parent)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at scene root. Passing false keeps its local values, but
        // the world position is set right after anyway.
        gameObject.transform.SetParent(parent?.transform, false);
        bool inPrefab = false;
        // Walks from the new object up through every ancestor, so a prefab part is recognised at
        // any depth below the prefab root.
        for (Transform each = gameObject.transform; each != null; each = each.parent)
            inPrefab |= each.gameObject == prefabs;
        // Trace: scene objects take y 100, 200, 300 in creation order. A prefab part gets the
        // prefab root's y plus 1 + 2 * prefabRow, and prefabRow grows after each use. PrefabRoot's
        // own call takes +1 and is then moved back onto the root, so its children land at +3, +5,
        // +7.
        gameObject.transform.position = inPrefab ? new Vector3(0, prefabs.transform.position.y + 1 + 2 * prefabRow++) : new Vector3(0, 100 * ++row);
        return gameObject;
    }

    static T UI<T>(string name, GameObject parent) where T : Component, new()
    {
        // Returns the added component rather than the object, so callers set its fields directly
        // and reach the object through gameObject.
        return UI(name, parent).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        TextMeshProUGUI component = UI<TextMeshProUGUI>(name, parent);
        component.text = text;
        return component;
    }

    static Button Button(string name, GameObject parent, string label, UnityAction onClick)
    {
        Button button = UI<Button>(name, parent);
        // The Image goes on the button's own object. The label is a child named after the button
        // plus "Label", so "SearchButton" gets "SearchButtonLabel".
        button.gameObject.AddComponent<Image>();
        Text(name + "Label", button.gameObject, label);
        // A null action leaves the button with no listener.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Gives a panel that the scripts show the button that hides it, named after the panel.</summary>
    static GameObject Closable(GameObject panel, string label = "Close")
    {
        // The lambda captures this panel, so the button deactivates exactly the panel it was made
        // for; "InfoScreen" gets a child "InfoScreenButton". The order of Hidden and Closable does
        // not matter, since the button is simply the panel's child.
        Button(panel.name + "Button", panel, label, () => panel.SetActive(false));
        return panel;
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
    static void SetSerialized(Component component, string field, object value)
    {
        // With Instance and NonPublic, GetField finds private fields declared on the component's
        // runtime type. A name it cannot find makes GetField return null, and the SetValue call
        // then throws a NullReferenceException.
        component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
    }

    static GameObject Hidden(GameObject gameObject)
    {
        // Returns the same object so calls can be nested, as in Hidden(Closable(...)).
        gameObject.SetActive(false);
        return gameObject;
    }

    static GameObject PrefabRoot(string name)
    {
        // The counter is reset before the root is made, so the root takes line +1 and its first
        // child starts from the next odd line.
        prefabRow = 0;
        GameObject root = UI(name, prefabs);
        // Moves the root onto the prefab root's own position, replacing the +1 line UI gave it.
        root.transform.position = prefabs.transform.position;
        return root;
    }

    static void Begin()
    {
        // Each build starts numbering scene objects from 100 again.
        row = 0;
        prefabs = null;
        PlayerLoop.Reset();
        // Made inactive so every template beneath it stays inactive. It is made without UI, so it
        // takes no row.
        prefabs = Hidden(new GameObject("Prefabs", typeof(RectTransform)));
        // Placed far below the scene lines, which are all positive multiples of 100, so prefab
        // lines and scene lines never meet.
        prefabs.transform.position = new Vector3(0, -100000);
    }

    // ---- The level data ----

    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        // CreateInstance makes an in-memory asset. Its name is what Describe and the host print
        // for it.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static Subject Subject(string id, string description)
    {
        // The asset is named after its description, not its id.
        Subject subject = Asset<Subject>(description);
        subject.subjectID = id;
        subject.subjectDescription = description;
        return subject;
    }

    static Sentence Sentence(string text, Subject subject, FallacyType fallacyType = FallacyType.Nothing, bool isTrue = false, bool isRelevantFact = false)
    {
        // With the defaults, a bare Sentence(text, subject) is a false claim tagged with no
        // fallacy.
        return new Sentence { text = text, subject = subject, FallacyType = fallacyType, isTrue = isTrue, isRelevantFact = isRelevantFact };
    }

    static Article Article(string title, string link, string description, params Sentence[] sentences)
    {
        Article article = Asset<Article>(title);
        article.title = title;
        article.articleLink = link;
        article.description = description;
        article.websiteName = link.Split('/')[2];
        article.sprite = blank;
        // Sentences are kept in the order they are passed.
        article.sentences.AddRange(sentences);
        return article;
    }

    static Message Message(Writer writer, string text, bool isLink = false)
    {
        return new Message { writer = writer, text = text, isLink = isLink };
    }

    /// <summary>Two levels, the tutorial and the last, with a conversation each between the contact and the player.</summary>
    public static List<Level> Levels(out Conversation[] conversations, out Writer contact)
    {
        // Four subjects, used by the sentences of both levels, so one subject can appear in
        // several articles.
        Subject colds = Subject("colds", "Colds");
        Subject hair = Subject("hair", "Wet hair");
        Subject earth = Subject("earth", "Shape of the Earth");
        Subject satellites = Subject("satellites", "Satellites");

        // The tutorial switches on only the BlackOrWhite and Bandwagon flags; the last level below
        // switches on the other three fallacies.
        Level tutorial = Asset<Level>("Tutorial");
        tutorial.blackOrWhite = true;
        tutorial.bandwagon = true;
        tutorial.timeLimitMinutes = 5;
        tutorial.minPoints = 3;
        // Each article mixes fallacies, true relevant facts, true facts that are not relevant, and
        // false claims with no fallacy.
        tutorial.articles.Add(Article("Wet Hair Makes You Ill", "https://www.healthtalk.com/wet-hair", "Why you should never sleep with wet hair.",
            Sentence("Either you dry your hair or you will catch a cold. ", colds, FallacyType.BlackOrWhite),
            Sentence("Everybody knows that wet hair makes you sick. ", colds, FallacyType.Bandwagon),
            Sentence("Colds are caused by viruses, not by wet hair. ", colds, isTrue: true, isRelevantFact: true),
            Sentence("Hair grows about a centimetre a month. ", hair, isTrue: true),
            Sentence("Cold air alone gives you a cold. ", colds)));
        tutorial.articles.Add(Article("How Colds Spread", "https://www.sciencedaily.org/colds", "What really gives you a cold.",
            Sentence("Millions of people dry their hair, so it must help. ", hair, FallacyType.Bandwagon),
            Sentence("A cold spreads from person to person. ", colds, isTrue: true, isRelevantFact: true),
            Sentence("Wet hair weakens the immune system. ", hair)));
        tutorial.articles.Add(Article("Hair Care Tips", "https://www.hairtoday.com/tips", "How to look after your hair.",
            Sentence("Brushing wet hair can break it. ", hair, isTrue: true)));

        Level last = Asset<Level>("Level 1");
        last.personalIncredulity = true;
        last.tuQuoque = true;
        last.falseCause = true;
        last.timeLimitMinutes = 2;
        last.minPoints = 3;
        last.articles.Add(Article("The Earth Is Flat", "https://www.flatfacts.net/earth", "One man's proof that the Earth is flat.",
            Sentence("I cannot imagine the Earth being round, so it must be flat. ", earth, FallacyType.PersonalIncredulity),
            Sentence("Scientists fly in planes too, so they cannot judge me. ", earth, FallacyType.TuQuoque),
            Sentence("Since satellites went up, storms have got worse. ", satellites, FallacyType.FalseCause),
            Sentence("Ships vanish hull first over the horizon. ", earth, isTrue: true, isRelevantFact: true),
            Sentence("The author lives in a small town. ", earth, isTrue: true),
            Sentence("No photo of the round Earth exists. ", satellites)));
        last.articles.Add(Article("Why the Earth Is Round", "https://www.spacefacts.org/round", "How we know the shape of our planet.",
            Sentence("The Earth casts a round shadow on the Moon. ", earth, isTrue: true, isRelevantFact: true),
            Sentence("Satellites photograph the whole Earth every day. ", satellites, isTrue: true, isRelevantFact: true)));

        // The contact is a Recipient writer and the player's writer is Me; both use the blank
        // sprite as picture.
        contact = Asset<Writer>("Alex");
        contact.senderName = "Alex";
        contact.profilePic = blank;
        contact.sender = Writer.Sender.Recipient;
        Writer me = Asset<Writer>("Me");
        me.senderName = "You";
        me.profilePic = blank;
        me.sender = Writer.Sender.Me;

        Conversation first = Asset<Conversation>("Wet hair");
        first.participant = contact;
        // The third message wraps the link of the level's first article in <link> tags and sets
        // isLink. The string is read from the article itself, so message and article always match.
        first.messages = new[]
        {
            Message(contact, "Hi! Did you know that sleeping with wet hair makes you ill?"),
            Message(me, "No, where did you read that?"),
            Message(contact, "<link>" + tutorial.articles[0].articleLink + "</link>", true),
            Message(contact, "So, is it true?"),
            Message(me, "Not really, I checked the facts."),
        };
        Conversation second = Asset<Conversation>("Flat Earth");
        second.participant = contact;
        second.messages = new[]
        {
            Message(contact, "Look at this, the Earth is flat!"),
            Message(me, "Show me where it says so."),
            Message(contact, "<link>" + last.articles[0].articleLink + "</link>", true),
            Message(contact, "Well, am I right?"),
            Message(me, "No, the Earth is round. Here is why."),
        };
        // Conversations are listed in level order and pair with the returned levels by index.
        conversations = new[] { first, second };
        return new List<Level> { tutorial, last };
    }

    // ---- The game scene ----

    public static GameManager BuildGame()
    {
        Begin();
        // The root stays inactive until all the wiring below is done and is activated at the end.
        GameObject root = Hidden(new GameObject("Game", typeof(RectTransform)));

        UI<TrackingSystem>("Tracking", root);
        GameManager gameManager = UI<GameManager>("GameManager", root);
        // Levels must be set here, before BuildBrowser, which reads levels[0]'s flags and writes
        // levels[1].transitionElement.
        gameManager.levels = Levels(out Conversation[] conversations, out Writer contact);
        // Also copied into articleManager.clickedColor in BuildBrowser, so it must be set first.
        gameManager.highlight = new Color(0.72f, 0.39f, 0.72f);

        TutorialManager tutorialManager = UI<TutorialManager>("Tutorial", root);
        // Thirteen bubbles, SpeechBubble0 to SpeechBubble12, each a hidden text under Tutorial
        // with its own close button.
        var bubbles = new GameObject[13];
        for (int i = 0; i < bubbles.Length; i++)
            bubbles[i] = Hidden(Closable(Text("SpeechBubble" + i, tutorialManager.gameObject, "Tutorial step " + i).gameObject));
        tutorialManager.speechBubbles = bubbles;
        gameManager.tutorialManager = tutorialManager;

        GameObject keyCanvas = Hidden(UI<Canvas>("KeyCanvas", root).gameObject);
        gameManager.KeyCanvas = keyCanvas;
        // The key text starts empty. The close button added next sits on the canvas, named
        // KeyCanvasButton.
        gameManager.keyCanvasDisplayText = Text("Key", keyCanvas, "");
        Closable(keyCanvas);

        GameObject taskbar = UI<Canvas>("Taskbar", root).gameObject;
        gameManager.KeyDisplayer = Text("KeyDisplayer", taskbar, "Your key:");
        // This one button goes into both EndLevelButton and LevelEndButton below; its Highlight
        // drives the button's own Image.
        Button endLevel = Button("EndLevelButton", taskbar, "End Fact-checking", gameManager.OnLevelEnd);
        endLevel.gameObject.AddComponent<Highlight>().image = endLevel.GetComponent<Image>();
        gameManager.EndLevelButton = endLevel;
        gameManager.LevelEndButton = endLevel;
        gameManager.CheckScoreButton = Button("CheckScoreButton", taskbar, "Check Score", gameManager.CheckScore);
        gameManager.RestartLevelButton = Button("RestartButton", taskbar, "Restart", gameManager.RestartLevel);
        gameManager.ContinueButton = Button("ContinueButton", taskbar, "Continue", gameManager.ContinueGame);
        // These three start hidden, while End Fact-checking and Quit stay visible.
        foreach (Button button in new[] { gameManager.CheckScoreButton, gameManager.RestartLevelButton, gameManager.ContinueButton })
            Hidden(button.gameObject);
        Button("QuitButton", taskbar, "Quit", gameManager.CloseGame);
        Timer timer = UI<Timer>("Timer", taskbar);
        // The timer's text lives on the Timer object itself rather than on a child.
        timer.TimerText = timer.gameObject.AddComponent<TextMeshProUGUI>();
        timer.InfoScreen = Hidden(Closable(Text("InfoScreen", taskbar, "The timer runs while you check the facts. A wrong fallacy costs 10 seconds.").gameObject));
        gameManager.timer = timer;
        // Both listeners ignore the level index and restart number. They run in the order added:
        // OnStartLevel, then SetButtonText.
        gameManager.LevelStart.AddListener((levelIndex, restartNumber) => gameManager.OnStartLevel());
        gameManager.LevelStart.AddListener((levelIndex, restartNumber) => gameManager.SetButtonText());

        // BuildChat and BuildBrowser each fill further GameManager fields, so they run before
        // activation.
        BuildChat(root, gameManager, conversations, contact);
        BuildBrowser(root, gameManager);

        GameObject cursor = UI<Canvas>("Cursor", root).gameObject;
        MouseIcon mouseIcon = UI<MouseIcon>("MouseIcon", cursor);
        mouseIcon.mouseIconImage = mouseIcon.gameObject.AddComponent<Image>();
        mouseIcon.defaultImage = new Sprite("Sentence");
        mouseIcon.crossSprite = new Sprite("Cross");
        gameManager.mouseIcon = mouseIcon;

        root.SetActive(true);
        return gameManager;
    }

    static MessageDisplayer MessagePrefab(string name)
    {
        MessageDisplayer message = PrefabRoot(name).AddComponent<MessageDisplayer>();
        message.profilePicture = UI<Image>("ProfilePicture", message.gameObject);
        message.sender = Text("Sender", message.gameObject, "");
        message.message = Text("Message", message.gameObject, "");
        return message;
    }

    static void BuildChat(GameObject root, GameManager gameManager, Conversation[] conversations, Writer contact)
    {
        Canvas chatCanvas = UI<Canvas>("ChatCanvas", root);
        gameManager.ChatCanvas = chatCanvas;
        GameObject contacts = UI("Contacts", chatCanvas.gameObject);
        ChatManager chat = UI<ChatManager>("Chat", chatCanvas.gameObject);
        // A single contact entry: a text object both named after and showing the contact's sender
        // name.
        chat.contacts = new[] { Text(contact.senderName, contacts, contact.senderName).gameObject };
        chat.conversation = conversations;
        chat.content = UI("Content", chat.gameObject);
        // The same Content object is both the scroll content and the parent that new messages go
        // under.
        chat.parent = chat.content;
        ScrollRect scrollRect = chat.gameObject.AddComponent<ScrollRect>();
        scrollRect.content = chat.content.GetComponent<RectTransform>();
        // The viewport is the Chat object's own RectTransform.
        scrollRect.viewport = chat.GetComponent<RectTransform>();
        chat.autoScroll = chat.gameObject.AddComponent<AutoScroll>();
        chat.autoScroll.scrollRect = scrollRect;

        AnswerDisplayer answer = UI<AnswerDisplayer>("AnswerBox", chat.gameObject);
        // Highlight, its Image and the background all live on AnswerBox, and imageRectTransform
        // and background are one RectTransform.
        answer.highlight = answer.gameObject.AddComponent<Highlight>();
        answer.highlight.image = answer.gameObject.AddComponent<Image>();
        answer.displayText = Text("AnswerText", answer.gameObject, "Type your message...");
        answer.imageRectTransform = answer.GetComponent<RectTransform>();
        answer.background = answer.imageRectTransform;
        chat.answerDisplayer = answer;
        chat.endConversationButton = Button("EndConversationButton", chat.gameObject, "End conversation", chat.OnEndConversationClick).gameObject;

        // The container template has no component but its RectTransform.
        chat.conversationContainerPrefab = PrefabRoot("ConversationContainer");
        chat.MessageDisplayerMePrefab = MessagePrefab("MessageMe");
        MessageDisplayer recipient = MessagePrefab("MessageRecipient");
        chat.MessageDisplayerRecipientPrefab = recipient;
        // Only the recipient template gets a link handler, pointing back to that template's own
        // displayer. The link messages built in Levels are all written by the contact.
        chat.messageLinkHandler = recipient.gameObject.AddComponent<MessageLinkHandler>();
        chat.messageLinkHandler.messageDisplayer = recipient;
    }

    static TabDisplayer Tab(string name, GameObject parent, string guid, string title)
    {
        // A null parent makes the tab a prefab root, used for the tab template; any other parent
        // makes a tab in the scene.
        TabDisplayer tab = parent == null ? PrefabRoot(name).AddComponent<TabDisplayer>() : UI<TabDisplayer>(name, parent);
        tab.articleGUID = guid;
        tab.displayText = Text("TabText", tab.gameObject, title);
        tab.icon = UI<Image>("TabIcon", tab.gameObject);
        tab.sound = tab.gameObject.AddComponent<AudioSource>();
        tab.tooltipDisplayer = tab.gameObject.AddComponent<TooltipDisplayer>();
        return tab;
    }

    static void BuildBrowser(GameObject root, GameManager gameManager)
    {
        Canvas browser = UI<Canvas>("BrowserCanvas", root);
        gameManager.BrowserCanvas = browser;
        GameObject canvas = browser.gameObject;
        // This url text is shared by ArticleManager and SearchEngine below.
        TextMeshProUGUI url = Text("Url", canvas, "");

        ArticleManager articleManager = UI<ArticleManager>("ArticleManager", canvas);
        articleManager.sound = articleManager.gameObject.AddComponent<AudioSource>();
        articleManager.urlDisplayer = url;
        articleManager.clickedColor = gameManager.highlight;
        articleManager.tabParent = UI("Tabs", canvas);
        // The search-engine tab sits under tabParent, where article tabs go; the two fallacy tabs
        // sit directly on the canvas.
        Tab("SearchEngine", articleManager.tabParent, "SearchEngine", "Search");
        Tab("FallacyPageTab", canvas, "FallacyPage", "Fallacies");
        Tab("FallacyDefinitionTab", canvas, "FallacyDefinition", "Definitions");
        articleManager.articleParent = UI("Articles", canvas);
        gameManager.articleManager = articleManager;

        SearchEngine searchEngine = UI<SearchEngine>("SearchEnginePage", canvas);
        searchEngine.url = url;
        searchEngine.searchFieldText = Text("SearchField", searchEngine.gameObject, "");
        searchEngine.caretController = searchEngine.searchFieldText.gameObject.AddComponent<CaretController>();
        // The cast holds because Text always returns a TextMeshProUGUI.
        searchEngine.caretController.textMeshPro = (TextMeshProUGUI)searchEngine.searchFieldText;
        searchEngine.searchButton = Button("SearchButton", searchEngine.gameObject, "Search", searchEngine.OnSearchButtonClick);
        searchEngine.displaySearchResultsText = Text("Results", searchEngine.gameObject, "No results yet. Click on a topic to search for it. ");
        searchEngine.subjectParent = UI("Subjects", searchEngine.gameObject);
        searchEngine.linkParent = UI("Links", searchEngine.gameObject);
        gameManager.searchEngine = searchEngine;

        gameManager.FallacyPage = Hidden(Closable(Text("FallacyPage", canvas, "A fallacy is an argument that seems sound but is not.").gameObject));
        gameManager.FallacyDefinitionPage = Hidden(Closable(Text("FallacyDefinitionPage", canvas, "Each fallacy, with its definition and an example.").gameObject));

        FallacyDescriptionDisplayer description = UI<FallacyDescriptionDisplayer>("FallacyDescription", canvas);
        description.title = Text("FallacyTitle", description.gameObject, "");
        description.description = Text("FallacyText", description.gameObject, "");
        GameObject fallacyPanel = UI("Fallacies", canvas);
        // Each tuple holds the type, shown name, description and whether the first level uses that
        // fallacy.
        var fallacies = new[]
        {
            (FallacyType.BlackOrWhite, "Black or White", "Only two choices are offered when there are more.", gameManager.levels[0].blackOrWhite),
            (FallacyType.Bandwagon, "Bandwagon", "Something is said to be true because many people believe it.", gameManager.levels[0].bandwagon),
            (FallacyType.PersonalIncredulity, "Personal Incredulity", "Something is said to be false because it is hard to understand.", gameManager.levels[0].personalIncredulity),
            (FallacyType.TuQuoque, "Tu Quoque", "A criticism is dismissed because the critic does the same.", gameManager.levels[0].tuQuoque),
            (FallacyType.FalseCause, "False Cause", "One thing is said to cause another because it came first.", gameManager.levels[0].falseCause),
        };
        gameManager.fallacies = new FallacyDisplayer[fallacies.Length];
        for (int i = 0; i < fallacies.Length; i++)
        {
            // Each object is named by its enum value, such as "BlackOrWhite".
            FallacyDisplayer fallacy = UI<FallacyDisplayer>(fallacies[i].Item1.ToString(), fallacyPanel);
            fallacy.fallacyType = fallacies[i].Item1;
            fallacy.description = fallacies[i].Item3;
            fallacy.gameObject.AddComponent<TextMeshProUGUI>().text = fallacies[i].Item2;
            fallacy.outline = UI<Image>("Outline", fallacy.gameObject);
            fallacy.feedbackAudio = fallacy.gameObject.AddComponent<AudioSource>();
            fallacy.fallacyDescriptionDisplayer = description;
            // Active state follows level 0's flags. With the tutorial's flags, BlackOrWhite and
            // Bandwagon start shown and the other three start hidden.
            fallacy.gameObject.SetActive(fallacies[i].Item4);
            gameManager.fallacies[i] = fallacy;
        }

        TruthBase truthBase = UI<TruthBase>("Notebook", canvas);
        truthBase.rect = truthBase.GetComponent<RectTransform>();
        truthBase.title = Text("NotebookTitle", truthBase.gameObject, "");
        truthBase.displayTextPrefabParent = UI("Entries", truthBase.gameObject);
        // The subject information displayer sits among the notebook entries.
        truthBase.subjectInformationDisplayer = UI<SubjectInformationDisplayer>("SubjectInformation", truthBase.displayTextPrefabParent);
        truthBase.subjectInformationDisplayer.displayText = truthBase.subjectInformationDisplayer.gameObject.AddComponent<TextMeshProUGUI>();
        gameManager.truthBase = truthBase;

        ErrorPanelDisplayer errorPanel = UI<ErrorPanelDisplayer>("ErrorPanel", canvas);
        errorPanel.errorMessage = Text("ErrorText", errorPanel.gameObject, "");
        errorPanel.sound = errorPanel.gameObject.AddComponent<AudioSource>();
        Hidden(Closable(errorPanel.gameObject));
        gameManager.errorPanelDisplayer = errorPanel;
        // The warning panel's component is an AudioSource. It is hidden first and only then gets
        // its text and close button.
        GameObject warningPanel = Hidden(UI<AudioSource>("WarningPanel", canvas).gameObject);
        Text("WarningText", warningPanel, "You have already searched for this subject.");
        Closable(warningPanel);
        gameManager.warningPanel = warningPanel;

        TransitionManager transitionManager = UI<TransitionManager>("TransitionManager", canvas);
        GameObject tutorialPanel = Hidden(UI("TutorialPanel", transitionManager.gameObject));
        Text("TutorialPanelText", tutorialPanel, "Pick the sentences of the article: name each fallacy and put each true fact in the notebook.");
        Closable(tutorialPanel, "Got it");
        // The tutorial panel, closed with "Got it", is the only transition panel.
        transitionManager.transitionPanels = new[] { tutorialPanel };
        gameManager.transitionManager = transitionManager;

        TransitionDisplayer transition = UI<TransitionDisplayer>("TransitionPanel", canvas);
        transition.fallacyImage = UI<Image>("FallacyImage", transition.gameObject);
        transition.comic = UI<Image>("Comic", transition.gameObject);
        transition.title = Text("TransitionTitle", transition.gameObject, "");
        transition.source = Text("Source", transition.gameObject, "");
        transition.button = Button("TransitionButton", transition.gameObject, "Back to the chat", transition.SwitchToChatCanvasAndHideTransitionPanel);
        Hidden(transition.gameObject);
        gameManager.transitionDisplayer = transition;
        // Only levels[1] gets a transition element here, and it shares the one transition button.
        TransitionElement element = Asset<TransitionElement>("Level 1 transition");
        element.title = "New fallacies: Personal Incredulity, Tu Quoque and False Cause";
        element.source = "Source: the fallacy page";
        element.fallacyImage = blank;
        element.comicExplanation = blank;
        element.button = transition.button;
        gameManager.levels[1].transitionElement = element;

        ScreenDisplayer screen = UI<ScreenDisplayer>("EndScreen", canvas);
        screen.title = Text("EndTitle", screen.gameObject, "");
        // The notebook's parent is the Table on the end screen; the end screen's display text sits
        // inside it and starts hidden.
        truthBase.parent = UI("Table", screen.gameObject);
        screen.displayText = Text("DisplayText", truthBase.parent, "");
        Hidden(screen.displayText.gameObject);
        screen.displayTime = Text("Time", screen.gameObject, "Time ");
        screen.score = Text("Score", screen.gameObject, "Score: ");
        screen.pointsLost = Text("PointsLost", screen.gameObject, "Points Lost: ");
        screen.pointsMissed = Text("PointsMissed", screen.gameObject, "Fallacies/ Facts missed: ");
        Button("CloseButton", screen.gameObject, "Close", screen.CloseScreen);
        gameManager.screenDisplayer = screen;
        Hidden(screen.gameObject);
        gameManager.gameEndPanel = Hidden(Text("GameEndPanel", canvas, "You have finished the game. Thank you for playing!").gameObject);

        ToolTipManager toolTip = UI<ToolTipManager>("ToolTip", canvas);
        toolTip.textComponent = toolTip.gameObject.AddComponent<TextMeshProUGUI>();

        // Templates are built last, attached to the managers created above.
        BuildBrowserPrefabs(articleManager, searchEngine, truthBase);
    }

    static void BuildBrowserPrefabs(ArticleManager articleManager, SearchEngine searchEngine, TruthBase truthBase)
    {
        ArticleDisplayer article = PrefabRoot("Article").AddComponent<ArticleDisplayer>();
        article.title = Text("ArticleTitle", article.gameObject, "");
        article.image = UI<Image>("ArticleImage", article.gameObject);
        article.displayText = Text("ArticleText", article.gameObject, "");
        articleManager.articleDisplayerPrefab = article;
        // The tab template comes from Tab with a null parent, an empty id and an empty title.
        articleManager.tabDisplayerPrefab = Tab("Tab", null, "", "");

        SubjectDisplayer subject = PrefabRoot("Subject").AddComponent<SubjectDisplayer>();
        subject.displayedText = subject.gameObject.AddComponent<TextMeshProUGUI>();
        subject.sound = subject.gameObject.AddComponent<AudioSource>();
        subject.color1 = Color.black;
        subject.color2 = new Color(0.24f, 0.47f, 1f);
        searchEngine.subjectDisplayPrefab = subject;

        LinkDisplayer link = PrefabRoot("Link").AddComponent<LinkDisplayer>();
        link.icon = UI<Image>("LinkIcon", link.gameObject);
        link.title = Text("LinkTitle", link.gameObject, "");
        link.url = Text("LinkUrl", link.gameObject, "");
        link.description = Text("LinkDescription", link.gameObject, "");
        searchEngine.linkPrefab = link;

        TruthBaseDisplayText entry = PrefabRoot("NotebookEntry").AddComponent<TruthBaseDisplayText>();
        entry.articleTitle = Text("EntryTitle", entry.gameObject, "");
        entry.displayText = Text("EntryText", entry.gameObject, "");
        OnHoverPanel hoverPanel = UI<OnHoverPanel>("HoverPanel", entry.gameObject);
        hoverPanel.panel = hoverPanel.gameObject.AddComponent<Image>();
        // The delete button runs DelayExitOnButtonClick first and OnDelete second, in the order
        // the listeners were added.
        hoverPanel.deleteButton = Button("DeleteButton", hoverPanel.gameObject, "Delete", entry.DelayExitOnButtonClick);
        hoverPanel.deleteButton.onClick.AddListener(entry.OnDelete);
        // ShowPanelOnButtonHover points back to the hover panel that holds this button.
        hoverPanel.deleteButton.gameObject.AddComponent<ShowPanelOnButtonHover>().onHoverPanel = hoverPanel;
        entry.onHoverPanel = hoverPanel;
        truthBase.displayTextPrefab = entry;

        EndScreenEntry endRow = PrefabRoot("EndScreenRow").AddComponent<EndScreenEntry>();
        endRow.correctlyAssigned = UI<Image>("RowImage", endRow.gameObject);
        endRow.FactOrFallacy = Text("FactOrFallacy", endRow.gameObject, "");
        endRow.sentence = Text("RowSentence", endRow.gameObject, "");
        endRow.pointIndicator = Text("Points", endRow.gameObject, "");
        endRow.spriteCorrect = new Sprite("Correct");
        endRow.spriteIncorrect = new Sprite("Incorrect");
        endRow.spriteUnassigned = new Sprite("Unassigned");
        truthBase.endScreenRowPrefab = endRow;
    }

    // ---- The analysis scene ----

    public static DataProcessor BuildAnalysis()
    {
        Begin();
        // Combining dataPath with ".." puts the folder beside the data folder. CreateDirectory
        // does nothing if the folder already exists.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "..", "logimport"));
        // The analysis root is a plain GameObject, not a UI object.
        GameObject root = Hidden(new GameObject("Analysis"));
        DataProcessor processor = root.AddComponent<DataProcessor>();
        // Levels are built only for their data; the conversations and contact are discarded.
        processor.levels = Levels(out _, out _);
        root.SetActive(true);
        return processor;
    }

    // ---- The samples scene ----

    public static void BuildSamples()
    {
        Begin();
        GameObject root = Hidden(new GameObject("Samples"));
        // The camera is made without UI, so it takes no row, and it is placed at z -10.
        GameObject camera = new GameObject("Main Camera");
        camera.transform.SetParent(root.transform);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 7.35f;
        camera.AddComponent<DragCamera>();

        GameObject tapEffect = new GameObject("TapEffect");
        // The tap-effect template sits under the inactive prefab root, so it stays inactive;
        // EffectDemo receives its TapEffect component.
        tapEffect.transform.SetParent(prefabs.transform);
        tapEffect.AddComponent<Shape>().settings.outlineColor = Color.white;
        tapEffect.AddComponent<TapEffect>();
        GameObject effects = new GameObject("EffectDemo");
        effects.transform.SetParent(root.transform);
        effects.AddComponent<EffectDemo>().tapEffect = tapEffect.GetComponent<TapEffect>();

        GameObject pacMan = new GameObject("PacMan");
        pacMan.transform.SetParent(root.transform);
        pacMan.AddComponent<Shape>();
        pacMan.AddComponent<PacMan>();

        Canvas canvas = UI<Canvas>("Canvas", root);
        canvas.scaleFactor = 2;
        GameObject panel = UI("Panel", canvas.gameObject);
        panel.AddComponent<Image>();
        // The private canvas field of DragAndDrop is set through reflection.
        SetSerialized(panel.AddComponent<DragAndDrop>(), "canvas", canvas);

        DropdownSample sample = UI<DropdownSample>("DropdownSample", canvas.gameObject);
        TMP_Dropdown withoutPlaceholder = UI<TMP_Dropdown>("Dropdown", sample.gameObject);
        TMP_Dropdown withPlaceholder = UI<TMP_Dropdown>("DropdownWithPlaceholder", sample.gameObject);
        // Both dropdowns get the same three options.
        foreach (TMP_Dropdown dropdown in new[] { withoutPlaceholder, withPlaceholder })
            dropdown.options.AddRange(new[] { new TMP_Dropdown.OptionData("Option A"), new TMP_Dropdown.OptionData("Option B"), new TMP_Dropdown.OptionData("Option C") });
        withPlaceholder.value = -1;
        TextMeshProUGUI output = Text("SampleText", sample.gameObject, "");
        Button("SampleButton", sample.gameObject, "Show selection", sample.OnButtonClick);
        // Three private fields of the sample are set by name; each name must match the field
        // exactly.
        SetSerialized(sample, "text", output);
        SetSerialized(sample, "dropdownWithoutPlaceholder", withoutPlaceholder);
        SetSerialized(sample, "dropdownWithPlaceholder", withPlaceholder);

        FitTextInImageBounds fit = UI<FitTextInImageBounds>("FitText", canvas.gameObject);
        fit.backgroundImage = UI<Image>("Background", fit.gameObject);
        fit.backgroundImage.rectTransform.sizeDelta = new Vector2(20, 3);
        // The fitted text is a child of the background image, not of the FitText object.
        fit.displayText = Text("FittedText", fit.backgroundImage.gameObject, "This text fits its image");
        root.SetActive(true);
    }
}
