/*
 * Parameter object handed to CHotseatMatchLogic.OnParams.
 */
using UnityEngine;

namespace Schach_und_Matt {
  public class CHotseatMatchLogicParams : CLogicParams {

    public int unused = 0;

    public CHotseatMatchLogicParams() {
    }
  }
}
