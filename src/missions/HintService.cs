/*
 * Keeps hints by id and lets show requests and watchers arrive before or after the hint itself
 * registers. Show and Hide record the wanted visibility as a list of ids, and Register applies
 * that list through Update once the hint appears. Watch callbacks run on each Update, and also at
 * once if the hint already exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.missions {
    public class HintService {
	    private Dictionary<string, Hintable> hints;
	    private Dictionary<string, List<System.Action<Hintable>>> watchers;
	    private List<string> show;
	    
	    public HintService() {
		    hints = new Dictionary<string, Hintable> ();
		    watchers = new Dictionary<string, List<System.Action<Hintable>>>();
		    show = new List<string>();
	    }
	    
	    public void Register(Hintable hint, bool update = true) {
		    if (hint.HintId == string.Empty) return;

		    // The first hint registered under an id keeps that id; later ones with the same id are
		    // ignored and not updated.
		    if (!hints.ContainsKey (hint.HintId)) {
			    hints.Add(hint.HintId, hint);
			    if (update) Update(hint);
		    }

	    }

	    public void Clear() {
		    hints.Clear ();
		    watchers.Clear ();
		    show.Clear ();
	    }

	    public void Update(Hintable hint) {
		    if (hints.ContainsKey (hint.HintId)) {
			    if (show.IndexOf (hint.HintId) != -1) {
				    hint.ShowHint();
			    }

			    if (watchers.ContainsKey (hint.HintId)) {
				    var list = watchers[hint.HintId];

				    for(var i = 0; i < list.Count; ++i) {
					    list[i].Invoke (hint);
				    }
			    }
		    }
	    }

	    public void Unregister(Hintable hint) {
			if (hint.HintId == string.Empty) return;

		    // Only the stored instance can remove itself, so a duplicate that was never stored
		    // can't hide or drop the registered hint. The id stays in the show list, so
		    // registering again shows the hint again.
		    if (hints.ContainsKey (hint.HintId) && hints [hint.HintId] == hint) {
			    hint.HideHint ();
			    hints.Remove (hint.HintId);
		    }
	    }

	    public void Show(string hintId) {
		    if (show.IndexOf (hintId) == -1) {
			    show.Add (hintId);

			    if (hints.ContainsKey (hintId)) {
				    hints [hintId].ShowHint ();
			    }
		    }
	    }

	    public void Hide(string hintId) {
		    if (show.IndexOf (hintId) != -1) {
			    show.Remove (hintId);

			    if (hints.ContainsKey (hintId)) {
				    hints [hintId].HideHint ();
			    }
		    }
	    }

	    public void Watch(string hintId, System.Action<Hintable> callback) {
		    if (watchers.ContainsKey (hintId)) {
			    watchers[hintId].Add(callback);
		    } else {
			    List<System.Action<Hintable>> listeners = new List<System.Action<Hintable>>();
				listeners.Add(callback);
			    watchers.Add (hintId, listeners);
		    }

		    // A hint that is already registered is passed to the new callback right away.
		    if (hints.ContainsKey (hintId)) {
			    callback.Invoke (hints [hintId]);
		    }
	    }

	    public void Unwatch(string hintId, System.Action<Hintable> callback) {
		    if (watchers.ContainsKey (hintId)) {
			    var list = watchers[hintId];
			    var idx = list.IndexOf(callback);
			    if(idx != -1) list.RemoveAt(idx);
		    }
	    }
    }
}
