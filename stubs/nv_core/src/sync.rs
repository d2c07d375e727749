// Sync and offline state as the app reads it. Each core knows whether the network is reachable;
// online, a queued tree change goes to the service at once; offline, the core keeps it (its nodes
// are "local") and shows it on its own copy of the tree until `sync_all` sends it.

use crate::account::{restore_session, Session, User};
use crate::callbacks::SyncListenerRef;
use crate::ffi::{arg, arg_str, ret, CoreError, RustBuffer, Writer};
use crate::store::{lock, now_ms, Core};
use crate::tree::{Op, TrashKind};
use crate::workspace::{ms_of, Notes};
use std::collections::{BTreeMap, BTreeSet};
use std::sync::Arc;

/// A core's sync state (runtime only).
#[derive(Default)]
pub struct SyncState {
    pub offline: bool,
    /// Changes made offline, with the account that made them, oldest first.
    pub queue: Vec<(String, Op)>,
    /// Nodes created offline and not yet sent.
    pub local: BTreeSet<String>,
    pub listener: Option<Arc<SyncListenerRef>>,
    /// When the last sync finished (ms), and what it saw.
    pub last_sync: i64,
    pub known_ws: BTreeSet<String>,
    pub known_pages: BTreeSet<String>,
    /// page id -> updated_at of the copy prefetched
    pub fetched: BTreeMap<String, String>,
}

/// SyncSummary (see its C# converter for the order).
#[derive(Default)]
pub struct SyncSummary {
    pub tree_changed: bool,
    pub tasks_changed: bool,
    pub pages: Vec<String>,
    pub locked_pages: Vec<String>,
    pub removed_pages: Vec<String>,
    pub resynced: bool,
    pub forgotten: bool,
    pub legacy: bool,
    pub offline: bool,
    pub sent: u32,
    pub waiting: u32,
    pub refused: Vec<String>,
    /// IdRemap = { old_id, new_id }: this stand-in keeps the ids made offline.
    pub remapped: Vec<(String, String)>,
    pub queued_pages: Vec<String>,
}
persist!(SyncSummary { tree_changed, tasks_changed, pages, locked_pages, removed_pages, resynced, forgotten, legacy, offline, sent, waiting, refused, remapped, queued_pages });

/// AccountSyncSummary = { summary, unified, workspace_ids, forgotten_workspace_ids, failed_workspace_ids }
#[derive(Default)]
pub struct AccountSyncSummary {
    pub summary: SyncSummary,
    pub unified: bool,
    pub workspace_ids: Vec<String>,
    pub forgotten_workspace_ids: Vec<String>,
    pub failed_workspace_ids: Vec<String>,
}
persist!(AccountSyncSummary { summary, unified, workspace_ids, forgotten_workspace_ids, failed_workspace_ids });

/// PrefetchReport = { fetched, up_to_date, remaining, offline }
#[derive(Default)]
pub struct PrefetchReport {
    pub fetched: u32,
    pub up_to_date: u32,
    pub remaining: u32,
    pub offline: bool,
}
persist!(PrefetchReport { fetched, up_to_date, remaining, offline });

/// PendingChanges = { tree_changes, task_changes, pages_with_edits, total }
#[derive(Default)]
pub struct PendingChanges {
    pub tree_changes: u32,
    pub task_changes: u32,
    pub pages_with_edits: Vec<String>,
    pub total: u32,
}
persist!(PendingChanges { tree_changes, task_changes, pages_with_edits, total });

/// Whether a queued change is about a page.
fn page_op(op: &Op) -> bool {
    matches!(op, Op::CreatePage { .. } | Op::MovePage { .. })
        || matches!(op, Op::Rename { kind: TrashKind::Page, .. } | Op::Delete { kind: TrashKind::Page, .. })
}

impl Core {
    pub fn is_offline(&self) -> bool {
        lock(&self.sync).offline
    }

    /// The tree as this core shows it to `me`: the service's, with the changes still queued here.
    pub fn local_notes(&self, me: &str) -> Notes {
        let mut notes = self.with_service(|s| s.notes.clone());
        for (_, op) in lock(&self.sync).queue.iter().filter(|(u, _)| u == me) {
            let _ = notes.apply(me, op);
        }
        notes
    }

    /// Applies a tree change (online) or keeps it for the next sync (offline); the node's id.
    pub fn queue(&self, op: Op) -> Result<String, CoreError> {
        let me = self.user()?;
        let id = op.node().to_string();
        if !self.is_offline() {
            self.with_service(|s| s.apply(&me, &op))?;
            return Ok(id);
        }
        self.local_notes(&me).apply(&me, &op)?;
        let mut st = lock(&self.sync);
        if matches!(op, Op::CreateNotebook { .. } | Op::CreateSection { .. } | Op::CreatePage { .. }) {
            st.local.insert(id.clone());
        }
        st.queue.push((me, op));
        Ok(id)
    }

    /// Sends what was queued offline and reports what changed since the last sync.
    fn sync(&self, everything: bool) -> Result<AccountSyncSummary, CoreError> {
        let me = self.user()?;
        let mut out = AccountSyncSummary { unified: true, ..Default::default() };
        let mut st = lock(&self.sync);
        if st.offline {
            out.summary.offline = true;
            out.summary.waiting = st.queue.len() as u32;
            return Ok(out);
        }
        let queue = std::mem::take(&mut st.queue);
        let sum = &mut out.summary;
        for (_, op) in queue.into_iter().filter(|(u, _)| *u == me) {
            match self.with_service(|s| s.apply(&me, &op)) {
                Ok(()) => sum.sent += 1,
                Err(_) => sum.refused.push(op.node().to_string()),
            }
            st.local.remove(op.node());
        }
        let since = if everything { 0 } else { st.last_sync };
        self.with_service(|s| {
            let ws: BTreeSet<String> = s.notes.mine(&me).map(|w| w.id.clone()).collect();
            let trees: Vec<_> = ws.iter().map(|w| s.notes.tree(w, &me)).collect();
            let pages: Vec<_> = trees.iter().flat_map(|t| t.pages.iter()).collect();
            let ids: BTreeSet<String> = pages.iter().map(|p| p.id.clone()).collect();
            sum.pages = pages.iter().filter(|p| ms_of(&p.updated_at) >= since).map(|p| p.id.clone()).collect();
            sum.locked_pages = pages.iter().filter(|p| p.locked).map(|p| p.id.clone()).collect();
            sum.removed_pages = st.known_pages.difference(&ids).cloned().collect();
            out.forgotten_workspace_ids = st.known_ws.difference(&ws).cloned().collect();
            let activity = s.notes.activity.iter().any(|a| ws.contains(&a.workspace_id) && ms_of(&a.created_at) >= since);
            sum.tree_changed = sum.sent > 0 || activity || !sum.removed_pages.is_empty() || !out.forgotten_workspace_ids.is_empty();
            sum.resynced = everything;
            sum.forgotten = !out.forgotten_workspace_ids.is_empty();
            out.workspace_ids = ws.iter().cloned().collect();
            st.known_ws = ws;
            st.known_pages = ids;
        });
        st.last_sync = now_ms();
        Ok(out)
    }
}

export!(fn uniffi_nv_core_fn_method_core_sync_all(core: &Core) -> RustBuffer {
    Ok(ret(&core.sync(false)?))
});

export!(fn uniffi_nv_core_fn_method_core_resync_all(core: &Core) -> RustBuffer {
    Ok(ret(&core.sync(true)?))
});

// Fetches up to `max_pages` pages of the workspace not yet held at their latest version, the
// pages in `first` before the rest.
export!(fn uniffi_nv_core_fn_method_core_prefetch_pages(core: &Core, workspace_id: RustBuffer, first: RustBuffer, max_pages: u32) -> RustBuffer {
    let (me, ws, first) = (core.user()?, arg_str(workspace_id), arg::<Vec<String>>(first));
    let tree = core.with_service(|s| s.notes.member(&ws, &me).map(|_| s.notes.tree(&ws, &me)))?;
    let mut pages = tree.pages;
    pages.sort_by_key(|p| first.iter().position(|f| *f == p.id).unwrap_or(usize::MAX));
    let mut st = lock(&core.sync);
    let mut r = PrefetchReport { offline: st.offline, ..Default::default() };
    for p in pages {
        if st.fetched.get(&p.id) == Some(&p.updated_at) {
            r.up_to_date += 1;
        } else if !st.offline && r.fetched < max_pages {
            st.fetched.insert(p.id.clone(), p.updated_at.clone());
            r.fetched += 1;
        } else {
            r.remaining += 1;
        }
    }
    Ok(ret(&r))
});

// True when nothing of the page is left to send (page content edits are the page module's).
export!(fn uniffi_nv_core_fn_method_core_flush_page_edits(core: &Core, page_id: RustBuffer, timeout_ms: u32) -> i8 {
    let (me, id, _timeout) = (core.user()?, arg_str(page_id), timeout_ms);
    core.local_notes(&me).reach(TrashKind::Page, &id, &me, false)?;
    let st = lock(&core.sync);
    Ok((!st.offline || !st.queue.iter().any(|(_, op)| page_op(op) && op.node() == id)) as i8)
});

export!(fn uniffi_nv_core_fn_method_core_pending_changes(core: &Core) -> RustBuffer {
    let me = core.me().unwrap_or_default();
    let tree = lock(&core.sync).queue.iter().filter(|(u, _)| *u == me).count() as u32;
    Ok(ret(&PendingChanges { tree_changes: tree, task_changes: 0, pages_with_edits: Vec::new(), total: tree }))
});

// PageUnsentStats = { page_id, count }: the queued changes of each page.
export!(fn uniffi_nv_core_fn_method_core_unsent_pages(core: &Core) -> RustBuffer {
    let mut counts: BTreeMap<String, u32> = BTreeMap::new();
    for (_, op) in lock(&core.sync).queue.iter().filter(|(_, op)| page_op(op)) {
        *counts.entry(op.node().to_string()).or_default() += 1;
    }
    Ok(ret(&counts.into_iter().collect::<Vec<_>>()))
});

export!(fn uniffi_nv_core_fn_method_core_is_offline(core: &Core) -> i8 {
    Ok(core.is_offline() as i8)
});

export!(fn uniffi_nv_core_fn_method_core_is_local_node(core: &Core, node_id: RustBuffer) -> i8 {
    Ok(lock(&core.sync).local.contains(&arg_str(node_id)) as i8)
});

export!(fn uniffi_nv_core_fn_method_core_set_network_reachable(core: &Core, reachable: i8) -> () {
    let offline = reachable == 0;
    let listener = {
        let mut st = lock(&core.sync);
        let changed = st.offline != offline;
        st.offline = offline;
        st.listener.clone().filter(|_| changed)
    };
    if let Some(l) = listener {
        l.on_offline_changed(offline);
    }
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_set_sync_listener(core: &Core, listener: u64) -> () {
    let old = lock(&core.sync).listener.replace(Arc::new(SyncListenerRef::new(listener)));
    drop(old); // outside the lock: dropping frees the C# handle
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_clear_sync_listener(core: &Core) -> () {
    let old = lock(&core.sync).listener.take();
    drop(old);
    Ok(())
});

// Opens a session from a saved token and profile without reaching the service.
export!(fn uniffi_nv_core_fn_method_core_resume_offline(core: &Core, refresh_token: RustBuffer, user: RustBuffer) -> () {
    let (token, user) = (arg_str(refresh_token), arg::<User>(user));
    if user.id.is_empty() {
        return Err(CoreError::invalid("No saved user"));
    }
    *lock(&core.session) = Some(Session { account: user.id, token });
    Ok(())
});

// ResumeOutcome: 1 Restored(SignedIn) | 2 SignedOut | 3 Offline(message) | 4 Failed(status?, message)
export!(fn uniffi_nv_core_fn_method_core_resume_session(core: &Core, refresh_token: RustBuffer) -> RustBuffer {
    let mut w = Writer::new();
    if core.is_offline() {
        w.i32(3).str("No connection to the server");
        return Ok(crate::ffi::ret_buf(w));
    }
    match restore_session(core, arg_str(refresh_token)) {
        Ok(signed) => w.i32(1).put(&signed),
        Err(CoreError::Server { status: 401, .. }) | Err(CoreError::SignedOut) => w.i32(2),
        Err(CoreError::Network(m)) => w.i32(3).str(&m),
        Err(CoreError::Server { status, message, .. }) => w.i32(4).put(&Some(status)).str(&message),
        Err(CoreError::InvalidPage(m)) => w.i32(4).put(&None::<u16>).str(&m),
    };
    Ok(crate::ffi::ret_buf(w))
});
