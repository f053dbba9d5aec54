/*
 * Shows a strength score for the bound password and updates whenever either the password or the
 * list of user inputs changes. Both bindable properties share one callback that reads the current
 * values of both, so the order in which they are set does not matter. Scoring and the level
 * message come from extension methods. The indicator becomes visible once a non-blank password has
 * been scored.
 */
using Jalvoto.Glam.Models.Extensions;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomPasswordStrengthIndicator : Grid
{
	public CustomPasswordStrengthIndicator()
	{
		InitializeComponent();
	}
    public static readonly BindableProperty NewValueProperty = BindableProperty.Create(
       nameof(NewValue),
       typeof(String),
       typeof(CustomPasswordStrengthIndicator),
       string.Empty,
       defaultBindingMode: BindingMode.OneWay,
       propertyChanged: OnUserInputsChanged);

    public String NewValue
    {
        get => (string)GetValue(NewValueProperty);
        set => SetValue(NewValueProperty, value);
    }

    public List<String> UserInputs
    {
        get => (List<String>)GetValue(UserInputsProperty);
        set => SetValue(UserInputsProperty, value);
    }

    public static readonly BindableProperty UserInputsProperty = BindableProperty.Create(
          propertyName: "UserInputs",
          returnType: typeof(List<String>),
          declaringType: typeof(CustomPasswordStrengthIndicator),
          defaultValue: default(List<String>),
          defaultBindingMode: BindingMode.OneWay,
          propertyChanged: OnUserInputsChanged);

    private static void OnUserInputsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var indicator = (CustomPasswordStrengthIndicator)bindable;

        string newPassword = indicator.NewValue;
        // A null list is scored as if no user inputs were given.
        List<string> userInputs = indicator.UserInputs ?? new List<string>();

        // For an empty or whitespace password nothing is updated, so the previous score, text and
        // visibility stay as they were.
        if (!string.IsNullOrWhiteSpace(newPassword))
        {
            int score = newPassword.GetPasswordScore(userInputs.ToArray());
            indicator.strength.Progress = score;

            double animatedProgress = (bindable as ProgressBar)?.Progress ?? 0.0;

            indicator.strength.RotateTo(-90 - (270 * animatedProgress), 0, Easing.CubicOut);
            indicator.strengthLbl.Text = Extensions.GetPasswordLevelMessage(score);

            indicator.IsVisible = true;
        }
    }


}
