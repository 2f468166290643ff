/*
 * Empty UI connector for the scenery loading state, with no widgets.
 */
using UnityEngine;
using Common.Managers.States.UI;

namespace States {
  public class LoadSceneryStateConnector : UIConnector {
  }
}
