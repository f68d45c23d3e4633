/*
 * Masks input in a TextBox with '●' while keeping a parallel list of the real characters. The
 * TextChanged handler mirrors each edit into that list and, in password mode, replaces the new
 * characters on screen. Toggling IsPassword masks the visible text or restores it from the list,
 * and Password reads the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Linq;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
  /// <summary>
  /// Implements a text box that converts normal input in any password characters.
  /// </summary>
  public class TextBoxPwd : TextBox
  {
    /// <summary>
    /// Constructs an instance of TextBoxPwd.
    /// </summary>
    public TextBoxPwd() {
      this.TextChanged += TextBoxPwd_TextChanged;
    }

    public override void EndInit()
    {
      base.EndInit();
    }

    /// <summary>
    /// Holds the real characters at the same positions as Text and is updated by the TextChanged
    /// handler.
    /// </summary>
    private List<char> listPasswordChars = new List<char>();
    private void TextBoxPwd_TextChanged(object sender, TextChangedEventArgs e)
    {
      int iStart = SelectionStart;
      // Only the first entry of e.Changes is handled. Removals are applied before insertions so
      // that offsets match the text after the edit.
      if (e.Changes.ElementAt(0).RemovedLength > 0)
      {
        listPasswordChars.RemoveRange(e.Changes.ElementAt(0).Offset, e.Changes.ElementAt(0).RemovedLength);
      }
      if (e.Changes.ElementAt(0).AddedLength > 0)
      {
        char[] aCodes = new char[e.Changes.ElementAt(0).AddedLength];
        for (int i = 0; i < e.Changes.ElementAt(0).AddedLength; i++)
        {
          // Example: with the list ['a','b'], typing 'c' at the end gives Offset 2 and AddedLength
          // 1. 'c' is inserted at index 2, and Text "●●c" then becomes "●●●".
          aCodes[i] = Text[e.Changes.ElementAt(0).Offset + i];
          listPasswordChars.Insert(e.Changes.ElementAt(0).Offset + i, Text[e.Changes.ElementAt(0).Offset + i]);
        }
        if (m_boIsPassword)
        {
          // The handler is detached while Text is rewritten so the replacement does not re-enter
          // and change the list. The caret saved beforehand is then restored.
          this.TextChanged -= TextBoxPwd_TextChanged;
          for (int i = 0; i < e.Changes.ElementAt(0).AddedLength; i++)
          {
            this.Text = this.Text.Replace(aCodes[i], '●');
          }
          SelectionStart = iStart;
          SelectionLength = 0;
          this.TextChanged += TextBoxPwd_TextChanged;
        }
      }
    }

    private bool m_boIsPassword = false;
    /// <summary>
    /// Determines if the input values are shown.
    /// </summary>
    [Category("Common")]
    public bool IsPassword
    {
      get
      {
        return m_boIsPassword;
      }
      set
      {
        if (m_boIsPassword == value)
          return;

        int iStart = SelectionStart;
        int iLength = SelectionLength;
        m_boIsPassword = value;
        // Detaching the handler stops the masking or restoring of the visible text from changing
        // the list.
        this.TextChanged -= TextBoxPwd_TextChanged;
        if (m_boIsPassword)
        {
          if (!string.IsNullOrEmpty(Text))
          {
            for (int i = 0; i < Text.Length; i++)
            {
              this.Text = this.Text.Replace(Text[i], '●');
            }
          }
        }
        else
        {
          if (listPasswordChars.Count > 0)
          {
            // Unmasking rebuilds the visible text from the stored characters. With an empty list,
            // Text is left as it is.
            this.Text = new string(listPasswordChars.ToArray());
          }
        }
        this.TextChanged += TextBoxPwd_TextChanged;
        SelectionStart = iStart;
        SelectionLength = iLength;
      }
    }

    /// <summary>
    /// Gets the password if the text box is actually is in password mode.
    /// </summary>
    [Category("Common")]
    public string Password
    {
      get
      {
        // Outside password mode this returns null, not the typed text.
        if (!m_boIsPassword)
          return null;

        return new string(listPasswordChars.ToArray());
      }
    }
  }
}
