/*
 * Renders one characteristic row as a single label reading "name : value", with Name and Value
 * bound from each list item so one template serves every row.
 */
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.Helpers;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels.Store;
using Syncfusion.Licensing;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    public partial class StoreCartPage : BasePage
    {
        /// <summary>
        /// Reading this property builds a new DataTemplate each time, and the template calls the
        /// factory once per displayed item, so no label or span is shared between rows.
        /// </summary>
        private static DataTemplate CharacteristicValueTemplate => new DataTemplate(CreateCharacteristicValueLabel);

        private static object CreateCharacteristicValueLabel()
        {
            var formattedText = new FormattedString();

            var nameSpan = new Span
            {
                FontSize = 14,
                TextColor = MainStyle.BlackColor
            };
            // The binding path resolves against the row's BindingContext, so it works on any item
            // exposing a Name property.
            nameSpan.SetBinding(Span.TextProperty, nameof(ItemCharacteristicValueObject.Name));
            formattedText.Spans.Add(nameSpan);

            var separatorSpan = new Span
            {
                FontSize = 14,
                Text = " : ",
                TextColor = MainStyle.BlackColor
            };
            // Fixed text, so " : " still appears when Name or Value is null or empty.
            formattedText.Spans.Add(separatorSpan);

            var valueSpan = new Span
            {
                FontSize = 14,
                TextColor = MainStyle.BlackColor
            };
            valueSpan.SetBinding(Span.TextProperty, nameof(ItemCharacteristicValueObject.Value));
            formattedText.Spans.Add(valueSpan);

            return new Label
            {
                FormattedText = formattedText
            };
        }
    }
}
