using UnityEngine;
using System.Collections.Generic;
using Lanretor.UI;

/// <summary>
/// Keeps the shown frames as a stack, the current frame on top.
/// </summary>
public class PPFrameManager : Inutil.Singleton<PPFrameManager> {
	/// <summary>
	/// The stack, bottom first; the scene gives the frames it opens with.
	/// </summary>
	public List<Frame> frames = new List<Frame>();

	/// <summary>
	/// The frames that can be shown by Identifier.
	/// </summary>
	public Frame[] allFrames;

	/// <summary>
	/// The venue that the venue frame shows.
	/// </summary>
	public int selectedVenue;

	public Frame CurrentFrame {
		get { return frames.Count > 0 ? frames[frames.Count - 1] : null; }
	}

	public Frame FrameFromTop(int index) {
		return frames[frames.Count - 1 - index];
	}

	public void ShowFrame(Frame frame) {
		if (CurrentFrame != null) {
			CurrentFrame.DidUnfocus();
		}
		frames.Add(frame);
		frame.Show();
		frame.DidFocus();
	}

	/// <summary>
	/// Hides and removes the top frame; the one below shows again.
	/// </summary>
	public void HideCurrent() {
		Frame frame = CurrentFrame;
		frames.RemoveAt(frames.Count - 1);
		frame.Hide();
		frame.DidUnfocus();
		if (CurrentFrame != null) {
			CurrentFrame.Show();
			CurrentFrame.DidFocus();
		}
	}

	void ShowFrame(string identifier) {
		ShowFrame(System.Array.Find(allFrames, frame => frame.Identifier == identifier));
	}

	public void ShowVenue(int index) {
		selectedVenue = index;
		ShowFrame("VENUEFRAME");
	}

	public void ShowInAppCoins() {
		ShowFrame("INAPPCOINS");
	}

	public void ShowInAppGems() {
		ShowFrame("INAPPGEMS");
	}
}
