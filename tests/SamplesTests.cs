/*
 * Plays the samples scene with pointer commands in screen pixels around the centre at 960, 540,
 * checking the camera drag and double-click zoom, the tap ring, the animated Pac-Man, a draggable
 * panel, the dropdown sample and the fitted text.
 */
using System.Collections.Generic;
using System.Linq;
using Shapes2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SamplesTests : SceneTest
{
    /// <summary>
    /// World units per pixel for an orthographic camera of size 7.35 over 1080 pixel rows; 108
    /// pixels give 1.47 units.
    /// </summary>
    const float UnitsPerPixel = 2 * 7.35f / 1080;

    public SamplesTests()
    {
        Scenes.BuildSamples();
        PlayerLoop.RunFrame();
        Do("wait 0.5");
    }

    [Fact]
    public void DraggingMovesTheCameraAndADoubleClickZooms()
    {
        Do("press 960 540", "move 108 54", "release");
        // The camera moves opposite to the drag: 108, 54 pixels give -1.47, -0.735.
        Assert.Equal(-108 * UnitsPerPixel, Camera.main.transform.position.x, 3);
        Assert.Equal(-54 * UnitsPerPixel, Camera.main.transform.position.y, 3);

        // The wait keeps these clicks from pairing with the release; two quick clicks zoom to size
        // 1, a single one changes nothing, and the next pair zooms back out.
        Do("wait 0.5", "click 960 540", "click 960 540");
        Assert.Equal(1, Camera.main.orthographicSize);
        Do("wait 0.5", "click 960 540");
        Assert.Equal(1, Camera.main.orthographicSize);
        Do("click 960 540");
        Assert.Equal(7.35f, Camera.main.orthographicSize);
    }

    [Fact]
    public void AClickSpawnsATapRingThatGrowsFadesAndGoes()
    {
        Do("click 1068 594");
        TapEffect tap = Find("TapEffect(Clone)").GetComponent<TapEffect>();
        Assert.Equal(108 * UnitsPerPixel, tap.transform.position.x, 3);
        Assert.Equal(54 * UnitsPerPixel, tap.transform.position.y, 3);
        Do("wait 0.5");
        Assert.True(tap.transform.localScale.x > 1.4f);
        // Half a second into a 1.5 s fade, the outline alpha is about two thirds.
        Assert.Equal(1 - 0.5f / 1.5f, tap.GetComponent<Shape>().settings.outlineColor.a, 1);
        Do("wait 1.1");
        Assert.False(tap.gameObject.activeSelf);
        Do("wait 1");
        Assert.True(tap == null);
    }

    [Fact]
    public void PacManOpensAndClosesItsMouth()
    {
        ShapeSettings settings = Find("PacMan").GetComponent<Shape>().settings;
        var angles = new List<float>();
        // Sixty 0.02 s samples cover 1.2 s, enough to see the angle sweep from 0 to 20 and drop at
        // least once.
        for (int i = 0; i < 60; i++)
        {
            Do("wait 0.02");
            angles.Add(settings.startAngle);
            Assert.Equal(360 - settings.startAngle, settings.endAngle);
        }
        Assert.Equal(0, angles.Min());
        Assert.Equal(20, angles.Max());
        Assert.Contains(angles.Zip(angles.Skip(1)), pair => pair.First > pair.Second);
    }

    [Fact]
    public void ADraggedPanelFollowsThePointerOverTheScaleFactor()
    {
        RectTransform panel = Find("Panel").GetComponent<RectTransform>();
        Vector2 start = panel.anchoredPosition;
        // 14, 20 pixels of pointer travel move the panel 7, 10, which is the delta divided by a
        // scale factor of 2.
        Do("press Panel", "move 10 20", "move 4 0", "release");
        Assert.Equal(start.x + 7, panel.anchoredPosition.x);
        Assert.Equal(start.y + 10, panel.anchoredPosition.y);
    }

    [Fact]
    public void TheDropdownSampleWritesTheValuesOrItsError()
    {
        Do("click SampleButton");
        Assert.Equal("Error: Please make a selection", Text("SampleText"));
        Do("click Dropdown", "click DropdownWithPlaceholder", "click SampleButton");
        Assert.Equal("Selected values:\n1 - 0", Text("SampleText"));
    }

    [Fact]
    public void TheTextTakesTheSmallerScale()
    {
        Transform text = Find("FittedText").transform;
        // Before the background changes, the width ratio gives a scale of 20/24; a height of 0.5
        // makes the height ratio the smaller one, and the frame that follows applies it.
        Assert.Equal(20f / 24, text.localScale.x, 4);
        Find("Background").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 0.5f);
        Do("wait 0.02");
        Assert.Equal(0.5f, text.localScale.y, 4);
    }
}
