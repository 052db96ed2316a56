/*
 * Walks a model's entities and raises VisitTextEvent for each text, mtext and visible attribute or
 * attribute definition. A handler may set NewText, and the visitor then writes it back to the
 * entity. CadModel uses this both to collect texts and to translate them. Block contents are
 * walked once per block name, so each visitor instance serves a single pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;

namespace CadLibCCW
{
   public class VisitTextEventArgs : EventArgs
   {
      private string text;
      private string newText;

      public VisitTextEventArgs(string text)
      {
         this.text = text;
      }

      public string Text { get { return text; } }

      public string NewText
      {
         get { return newText; }
         set { newText = value; }
      }

      /// <summary>
      /// A null NewText leaves the entity unchanged, but an empty string counts as new text and
      /// blanks it.
      /// </summary>
      public bool HasNewText { get { return newText != null; } }
   }

   public delegate void VisitTextEventHandler(VisitTextEventArgs e);

   public class TextEntityVisitor : BasicEntityVisitor
   {
      public event VisitTextEventHandler VisitTextEvent;

      private readonly HashSet<string> knownBlocks = new HashSet<string>();

      public override void Visit(DxfMText mtext)
      {
         VisitTextEventArgs p = new VisitTextEventArgs(mtext.Text);
         if (VisitTextEvent != null)
         {
            VisitTextEvent(p);
         }
         if (p.HasNewText)
         {
            mtext.Text = p.NewText;
         }
      }

      public override void Visit(DxfText text)
      {
         VisitTextEventArgs p = new VisitTextEventArgs(text.Text);
         if (VisitTextEvent != null)
         {
            VisitTextEvent(p);
         }
         if (p.HasNewText)
         {
            text.Text = p.NewText;
         }
      }

      public override void Visit(DxfAttribute attribute)
      {
         if (!attribute.Invisible)
         {
            // Attributes reuse the plain text path, so invisible ones are never reported or
            // rewritten.
            Visit((DxfText)attribute);
         }
      }

      public override void Visit(DxfAttributeDefinition attributeDefinition)
      {
         if (!attributeDefinition.Invisible)
         {
            Visit((DxfText)attributeDefinition);
         }
      }

      /// <summary>
      /// If two inserts reference the same block, the second sees only its own attributes, so
      /// shared block texts appear once.
      /// </summary>
      private void Visit(DxfBlock block)
      {
         if (block != null && !knownBlocks.Contains(block.Name))
         {
            knownBlocks.Add(block.Name);
            Visit(block.Entities, this);
         }
      }

      public override void Visit(DxfInsert insert)
      {
         Visit(insert.Block);

         // Attributes belong to each insert, so they are visited on every insert, unlike block
         // contents.
         Visit(insert.Attributes, this);
      }
   }
}
