/*
 * Turns typed commands into drone actions. When editing ends, the text is echoed to the console,
 * the field is cleared and refocused, and Parse splits the text on spaces and handles each word in
 * turn. Most words enqueue an action on DroneController.active, while stop acts at once. Help
 * prints the command table and ends parsing, and an unrecognized word logs an error before the
 * next word is read.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class ParseInput : MonoBehaviour
{
    public Text outputField;
    public InputField inputField;

    #region INIT

    public void Start()
    {
        // The listener ignores the string onEndEdit passes and reads the field's text instead;
        // OnNewInput then clears it.
        inputField.onEndEdit.AddListener(delegate { OnNewInput(inputField.text); });
        // Selecting and activating the field gives it focus, so typing can start without a click.
        inputField.Select();
        inputField.ActivateInputField();
    }

    #endregion

    #region PARSERS

    public void OnNewInput(string input)
    {
        OutputController.instance.Log(input, OutputController.MessageType.Input);
        inputField.text = string.Empty;
        Parse(input);
        // Ending an edit drops focus, so the field is focused again for the next command.
        inputField.Select();
        inputField.ActivateInputField();
    }

    void Parse(string input)
    {
        // Splitting on single spaces leaves empty strings wherever spaces repeat, and the empty
        // case skips them.
        string[] strings = input.Split(' ');
        int i;
        for (i = 0; i < strings.Length; i++)
        {
            // Matching is case-insensitive, so "FD" and "fd" are the same command.
            switch (strings[i].ToLower())
            {
                case "": continue;
                case "f":
                case "fd":
                case "forward":
                case "advance":
                case "move":
                    {
                        float d;
                        try
                        {
                            // A missing next word (IndexOutOfRangeException) or a non-number
                            // (FormatException) makes the distance default to 1 and leaves that
                            // word to be parsed as its own command. So "fd 2.5 rt" gives Move(2.5)
                            // and then a turn, and "fd rt" gives Move(1) and then the turn. The
                            // invariant culture makes a period the decimal separator on any system
                            // locale.
                            d = float.Parse(strings[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                            i++;
                        }
                        catch (Exception)
                        {
                            d = 1;
                        }

                        DroneController.active.Enqueue(new Move(d));
                        continue;
                    }
                case "rt":
                case "right":
                case "cw":
                case "clockwise":
                case "turn":
                    // The right-hand aliases pass true and the left-hand aliases pass false, both
                    // with the same value 90.
                    DroneController.active.Enqueue(new Turn(90, true));
                    continue;
                case "lt":
                case "left":
                case "ccw":
                case "counterclockwise":
                case "unturn":
                    DroneController.active.Enqueue(new Turn(90, false));
                    continue;
                case "pickup":
                    DroneController.active.Enqueue(new Pickup());
                    continue;
                case "drain":
                case "consume":
                case "eat":
                case "charge":
                    DroneController.active.Enqueue(new Drain());
                    continue;
                case "drop":
                case "release":
                    DroneController.active.Enqueue(new Drop());
                    continue;
                case "inspect":
                case "look":
                case "l":
                    DroneController.active.Enqueue(new Inspect());
                    continue;

                case "light":
                case "headlight":
                case "headlamp":
                case "toggle":
                    DroneController.active.Enqueue(new LightToggle());
                    continue;

                case "jump":
                case "hyper":
                case "hyperjump":
                case "hyperdrive":
                case "warp":
                case "j":
                    DroneController.active.Enqueue(new JumpUI());
                    continue;

                case "render":
                case "photo":
                case "r":
                    DroneController.active.Enqueue(new Render());
                    continue;

                case "deposit":
                case "ac":
                case "chargeac":
                    {
                        int d;
                        try
                        {
                            // Unlike the distance parse above, Int32.Parse here uses the current
                            // culture. A missing or non-integer amount falls back to 1 in the same
                            // way.
                            d = Int32.Parse(strings[i + 1]);
                            i++;
                        } catch (Exception)
                        {
                            d = 1;
                        }

                        DroneController.active.Enqueue(new Deposit(d));
                        continue;
                    }
                case "transfer":
                case "refuel":
                case "pump":
                    {
                        int d;
                        try
                        {
                            // Takes the same optional integer argument as deposit, also defaulting
                            // to 1.
                            d = Int32.Parse(strings[i + 1]);
                            i++;
                        } catch (Exception)
                        {
                            d = 1;
                        }

                        DroneController.active.Enqueue(new Refuel(d));
                        continue;
                    }
                case "crush":
                case "hammer":
                case "destroy":
                case "d":
                    DroneController.active.Enqueue(new Crush());
                    continue;

                case "stop":
                case "cancel":
                case "halt":
                case "s":
                    // Stop is not queued: it calls StopAction at once, after the earlier words on
                    // this line have already been enqueued.
                    DroneController.active.StopAction();
                    continue;

                case "h":
                case "help":
                case "assist":
                case "assistance":
                case "what":
                case "how":
                    OutputController.instance.Log("COMMAND        | COST\r\n" +
                                                "help\r\n" +
                                                "deposit [amount]| *kJ\r\n" +
                                                "render          | 1kJ\r\n" +
                                                "\r\n" +
                                                "# movement\r\n" +
                                                "fd [distance]   | *kJ\r\n" +
                                                "rt / lt         | 1kJ\r\n" +
                                                "jump            | *kJ\r\n" +
                                                "\r\n" +
                                                "# advanced cpu\r\n" +
                                                "light           | 0kJ\r\n"+
                                                "stop            | 0kJ\r\n"+
                                                "# cable         \r\n" +
                                                "charge          | 0kJ\r\n" +
                                                "# grabber       \r\n" +
                                                "pickup          | 1kJ\r\n" +
                                                "inspect         | 1kJ\r\n" +
                                                "drop            | 0kJ\r\n" +
                                                "# hammer        \r\n" +
                                                "crush           | 5kJ\r\n" +
                                                "# refueler\r\n" +
                                                "transfer [amount] *kJ", OutputController.MessageType.Output);
                    // Moving the index 1000 places ahead ends the loop, so words after help are
                    // ignored unless the line holds more than a thousand words.
                    i += 1000;
                    continue;
            }
            // Every matched case ends with continue, so only words that no case recognizes reach
            // this error, and parsing then moves on to the next word.
            OutputController.instance.Log("Unknown Command: " + strings[i] + ". Input 'help' to receive assistance.", OutputController.MessageType.Error);
        }
    }
    #endregion
}
