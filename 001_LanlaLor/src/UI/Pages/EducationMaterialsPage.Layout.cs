/*
 * Builds the page in code: a state container whose "Normal" state shows a school picker above a
 * selector-templated materials list.
 */
using System;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using LanlaLor.UI.DataTemplateSelectors.EducationMaterials;
using LanlaLor.UI.Styles;
using LanlaLor.UI.Views.DefaultStates;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	public partial class EducationMaterialsPage : BasePage
	{
		/// <summary>
		/// Same layout that is registered as "MainGrid" in the page's name scope.
		/// </summary>
		private StackLayout MainGrid;

		private void InitializeComponent()
		{
			var resources = new ResourceDictionary();

			var othersTemplate = new DataTemplate();
			var othersLoader = new OthersTemplateLoader
			{
				parentValues = new object[] { othersTemplate, resources, this },
				root = this
			};
			((IDataTemplate)othersTemplate).LoadTemplate = othersLoader.LoadDataTemplate;
			resources.Add("OthersTemplate", othersTemplate);

			var sliderTemplate = new DataTemplate();
			var sliderLoader = new SliderTemplateLoader
			{
				parentValues = new object[] { sliderTemplate, resources, this },
				root = this
			};
			((IDataTemplate)sliderTemplate).LoadTemplate = sliderLoader.LoadDataTemplate;
			resources.Add("SliderTemplate", sliderTemplate);

			var selector = new EducationMaterialDataSelector
			{
				OthersTemplate = othersTemplate,
				SliderTemplate = sliderTemplate
			};
			resources.Add("EMSelector", selector);

			Resources = resources;

			SetBinding(Page.TitleProperty, new Binding("Language",
				converter: Converters.Converters.LocalizeConverter,
				converterParameter: "Pages_EducationMaterials"));

			var styleDictionary = new ResourceDictionary();
			styleDictionary.SetAndLoadSource(
				new Uri("../Styles/Style.xaml;assembly=LanlaLor", UriKind.RelativeOrAbsolute),
				"UI/Styles/Style.xaml",
				typeof(EducationMaterialsPage).Assembly,
				null);

			var stateContainer = new StateContainer();
			stateContainer.SetBinding(StateContainer.StateProperty, new Binding("State"));
			stateContainer.Conditions.Add(new ClearState());
			stateContainer.Conditions.Add(new LoadingState());
			stateContainer.Conditions.Add(new ErrorState());
			stateContainer.Conditions.Add(new NoDataState());
			stateContainer.Conditions.Add(new InternetConnectionErrorState());

			var normalCondition = new StateCondition { State = "Normal" };

			var mainGrid = new StackLayout { StyleId = "MainGrid" };
			var nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);
			((INameScope)nameScope).RegisterName("MainGrid", mainGrid);
			mainGrid.Resources = styleDictionary;
			MainGrid = mainGrid;

			var schoolFrame = new Frame
			{
				Margin = new Thickness(0, 0, 0, -5),
				Padding = new Thickness(20, 10, 20, 10),
				CornerRadius = 0f
			};
			schoolFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("EducationMaterialsVisible",
				converter: Converters.Converters.BoolInverter));

			var schoolPicker = new Picker
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				ItemDisplayBinding = new Binding("Name")
			};
			schoolPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("SchoolPickerList"));
			schoolPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedSchool"));
			schoolPicker.TextColor = MainStyle.BlackColor;

			schoolFrame.Content = schoolPicker;
			mainGrid.Children.Add(schoolFrame);

			var materialsView = new CollectionView
			{
				ItemTemplate = selector
			};
			materialsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("EducationMaterials"));
			materialsView.Header = new BoxView { HeightRequest = 10 };
			materialsView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 10 };
			materialsView.Footer = new BoxView { HeightRequest = 10 };
			mainGrid.Children.Add(materialsView);

			normalCondition.Content = mainGrid;
			stateContainer.Conditions.Add(normalCondition);

			Content = stateContainer;
		}
	}
}
