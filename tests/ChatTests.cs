/*
 * Checks the freshly built game scene (key screen, loaded articles, first chat bubble, blinking
 * end button) and then the chat path from skipped typing through the sent reply to the link that
 * opens the browser.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : GameTest
{
    [Fact]
    public void StartShowsTheKeyTheChatAndTheFirstArticle()
    {
        Assert.True(game.KeyCanvas.activeSelf);
        Assert.Equal(game.key, Text("Key"));
        Assert.EndsWith("\n" + game.key, Text("KeyDisplayer"));
        // 36 is the length of a GUID string in its hyphenated form.
        Assert.True(game.levels.SelectMany(level => level.articles).All(article => article.GUID.Length == 36));
        Assert.Equal(Level.articles[0].title, game.articleManager.currentArticleBeingDisplayed.title.text);
        // GameTest clears the static dictionary before building, so it should hold exactly one
        // entry per sentence of the level's articles.
        Assert.Equal(Level.articles.Sum(article => article.sentences.Count), GameManager.dictionary.Count);
        Assert.True(Find("SpeechBubble0").activeSelf);
        Assert.False(game.BrowserCanvas.gameObject.activeSelf);

        Image blinking = game.EndLevelButton.GetComponent<Image>();
        float before = blinking.color.a;
        Do("wait 0.2");
        Assert.NotEqual(before, blinking.color.a);
        Do("wait 5");
        // Five seconds let the first message of the first conversation arrive as a recipient
        // bubble.
        Assert.Equal(ChatManager.instance.conversation[0].messages[0].text, Find("MessageRecipient(Clone)").GetComponent<MessageDisplayer>().message.text);
    }

    [Fact]
    public void ChatSkipsTypingSendsTheReplyAndOpensTheLink()
    {
        Message[] messages = ChatManager.instance.conversation[0].messages;
        Do("click Chat", "wait 0.1");
        Assert.Equal(messages[0].text, Text("Message"));
        Assert.Equal(messages[1].text, Text("AnswerText"));

        // Eight seconds cover sending the reply, after which the answer box falls back to its
        // placeholder.
        Do("click AnswerBox", "wait 8");
        MessageDisplayer reply = Find("MessageMe(Clone)").GetComponent<MessageDisplayer>();
        Assert.Equal(messages[1].text, reply.message.text);
        Assert.Equal("Type your message...", Text("AnswerText"));

        Do("click " + Level.articles[0].articleLink);
        Assert.True(game.BrowserCanvas.gameObject.activeSelf);
        Assert.False(game.ChatCanvas.gameObject.activeSelf);
        Assert.False(game.timer.TimerOn);
        Assert.True(game.transitionManager.transitionPanels[0].activeSelf);
        Assert.Equal(Level.articles[0].articleLink, Text("Url"));
        Assert.Contains(Level.articles[0].sentences[0].text, Text("ArticleText"));
    }
}
