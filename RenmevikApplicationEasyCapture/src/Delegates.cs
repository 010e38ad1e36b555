/*
 * Declares the void callback signatures that event sources and their subscribers share for search
 * input, scrolling, navigation, drawing and in-app subscription purchases, so both sides agree on
 * the argument types passed.
 */
using System;
using Renmevik.Model.Presenter;

using Android.BillingClient.Api;

namespace Renmevik.Application.EasyCapture
{
    public delegate void OverScrolledHandler(OverScrolledPosition position);
    public delegate void SearchTextFocusChangedHandler(bool hasFocus);
    public delegate void SearchTextUpdatedHandler(string text);
    public delegate void SearchTextDoneHandler(bool closeRequested);
    public delegate void SectorNavigationRequestedHandler(SectorNavigationEventArgs args);
    public delegate void ToggleFullViewRequestedHandler();
    public delegate void StrokeThicknessSelectedHandler(double strokeThickness);
    public delegate void ReviewDocumentRequestedHandler(IPresenterItemMatch match);
    public delegate void SubscribeClickedHandler(object sender, SkuDetails product);
	/// <summary>
	/// Reports the failing product id, the exception raised and the transaction phase in which the
	/// failure occurred.
	/// </summary>
	public delegate void PurchaseFailedHandler(string productId, Exception ex, InAppSubscriptionViewModel.TransactionPhase transactionPhase);
	public delegate void PurchaseCompletedHandler(string productId);
	public delegate void SharedCameraTutorialRequestedHandler();
}
