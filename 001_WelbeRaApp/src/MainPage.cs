/*
 * Root page of the window App.CreateWindow opens, built by InitializeComponent.
 */
namespace WelbeRa.App;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }
}
