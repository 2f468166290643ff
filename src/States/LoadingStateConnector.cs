/*
 * Empty UI connector for the loading state, with no widgets.
 */
using UnityEngine;
using Common.Managers.States.UI;

namespace States {
  public class LoadingStateConnector : UIConnector {

  }
}
