/*
 * Declares ViewModelLocator as a public class with no members of its own.
 */
using CommonServiceLocator;
using PianoApp.Services;
using PianoApp.ViewModels;

namespace PianoApp
{
    public class ViewModelLocator
    {
    }
}
