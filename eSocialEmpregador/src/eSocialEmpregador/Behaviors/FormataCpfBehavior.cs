/*
 * Four Xamarin.Forms behaviors reformat an Entry's text on every change. Each one passes the text
 * through a UtilFormatacao formatter, for CPF, date, positive number or money. Each subscribes its
 * handler to TextChanged when it is attached and removes the handler when it is detached. Writing
 * entry.Text inside the handler raises TextChanged again, so every formatter is also applied to
 * its own output.
 */
using eSocialEmpregador.Utils;
using Xamarin.Forms;

namespace eSocialEmpregador.Behaviors
{
    public class FormataCpfBehavior : Behavior<Entry>
    {
        // When the Entry's Text property changes, format the entry as CPF.
        void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            // The sender is the Entry whose TextChanged this handler was added to in OnAttachedTo,
            // so the cast holds.
            Entry entry = (Entry)sender;
            // This assignment fires TextChanged again, so this handler runs a second time with the
            // already formatted text.
            entry.Text = UtilFormatacao.FormataCPF(entry.Text);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            // The handler is subscribed before the base call, so formatting begins with the first
            // change after attaching.
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            // Unsubscribing stops the formatting and removes the Entry's delegate reference to
            // this behavior.
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }
    }


    public class FormataDataBehavior : Behavior<Entry>
    {
        // When the Entry's Text property changes, format the entry as DATE.
        void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = (Entry)sender;
            entry.Text = UtilFormatacao.FormataData(entry.Text);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }
    }

    public class FormataNumeroPositivoBehavior : Behavior<Entry>
    {
        // When the Entry's Text property changes, format the entry as a positive number.
        void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = (Entry)sender;
            entry.Text = UtilFormatacao.FormataNumeroPositivo(entry.Text);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }
    }

    public class ValorMonetarioBehavior : Behavior<Entry>
    {
        // When the Entry's Text property changes, format the entry as decimal money.
        void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = (Entry)sender;
            // The "R$ " prefix is added outside the formatter. On the next TextChanged,
            // FormataValorMonetario therefore receives text that already starts with the prefix.
            entry.Text = "R$ " + UtilFormatacao.FormataValorMonetario(entry.Text);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }
    }
}
