// Admin: the server admin's figures (counted from the service's data), a workspace admin's view of
// every notebook and taking one over, and a workspace's export and import.

use crate::ffi::{arg_bytes, arg_str, ret, ret_buf, CoreError, Reader, RustBuffer, Writer};
use crate::pages::{PageData, PageDoc};
use crate::settings::DataExportFile;
use crate::sharing::NotebookGrant;
use crate::store::{iso, now_ms, Core, Service};
use crate::tree::{Notebook, Page, Section, TrashKind};
use std::collections::BTreeMap;
use std::sync::atomic::{AtomicU64, Ordering};
use std::sync::OnceLock;

/// When this library first served an account call, and how many it served.
pub static START: OnceLock<i64> = OnceLock::new();
pub static CALLS: AtomicU64 = AtomicU64::new(0);

/// Counts a call (from `Core::user`).
pub fn count_call() {
    START.get_or_init(now_ms);
    CALLS.fetch_add(1, Ordering::Relaxed);
}

const EXPORT_MAGIC: &[u8] = b"NVCORE-WORKSPACE-1\n";

/// AdminNotebook = { id, name, color, created_by, mine, in_trash, grants }
#[derive(Default)]
pub struct AdminNotebook {
    pub id: String,
    pub name: String,
    pub color: String,
    pub created_by: String,
    pub mine: bool,
    pub in_trash: bool,
    pub grants: Vec<NotebookGrant>,
}
persist!(AdminNotebook { id, name, color, created_by, mine, in_trash, grants });

fn server_admin(s: &Service, me: &str) -> bool {
    s.accounts.first().is_some_and(|a| a.user.id == me)
}

fn rss_mb() -> u64 {
    let statm = std::fs::read_to_string("/proc/self/statm").unwrap_or_default();
    statm.split_whitespace().nth(1).and_then(|p| p.parse::<u64>().ok()).map_or(0, |p| p * 4096 / 1_048_576)
}

// The first account on a service is its server admin.
export!(fn uniffi_nv_core_fn_method_core_is_server_admin(core: &Core) -> i8 {
    let me = core.online()?;
    Ok(core.with_service(|s| server_admin(s, &me)) as i8)
});

// AdminStats (field order as its C# converter reads it); figures this stand-in has no source for
// (live collaboration, latencies) are 0.
export!(fn uniffi_nv_core_fn_method_core_server_admin_stats(core: &Core) -> RustBuffer {
    let me = core.online()?;
    let db_bytes = core.store.as_ref().and_then(|p| std::fs::metadata(p).ok()).map_or(0, |m| m.len());
    core.with_service(|s| {
        if !server_admin(s, &me) {
            return Err(CoreError::forbidden("Only the server admin sees these figures"));
        }
        let n = &s.notes;
        let start = *START.get_or_init(now_ms);
        let calls = CALLS.load(Ordering::Relaxed);
        let mut w = Writer::new();
        w.str(env!("CARGO_PKG_VERSION")).u64(((now_ms() - start) / 1000) as u64).u64(rss_mb()).u64(0).u64(db_bytes);
        w.u64(s.accounts.len() as u64).u64(n.workspaces.len() as u64).u64(n.notebooks.len() as u64).u64(n.pages.len() as u64);
        let tasks = s.tasks.tasks.iter().filter(|t| !t.deleted);
        let done = tasks.clone().filter(|t| t.done).count() as u64;
        w.u64(tasks.count() as u64 - done).u64(done).u64(s.tokens.len() as u64).u64(0).u64(0).u64(0).u64(0);
        w.u64(n.activity.len() as u64).u64(0).f64(0.0).f64(0.0).u64(0).f64(0.0).f64(0.0);
        w.u64(s.pages.values().map(|p| p.doc.text().len() as u64).max().unwrap_or(0));
        w.str(&iso(start)).u64(calls).u64(0).put(&vec![("ok".to_string(), calls)]);
        w.u64(0).u64(0).u64(0).u64(0);
        Ok(ret_buf(w))
    })
});

export!(fn uniffi_nv_core_fn_method_core_admin_notebooks(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.online()?, arg_str(workspace_id));
    core.with_service(|s| {
        s.notes.admin(&ws, &me)?;
        let list: Vec<AdminNotebook> = (s.notes.notebooks.iter().filter(|n| n.workspace_id == ws))
            .map(|n| AdminNotebook {
                id: n.id.clone(),
                name: n.name.clone(),
                color: n.color.clone(),
                created_by: n.created_by.clone(),
                mine: n.created_by == me,
                in_trash: n.trashed.is_some(),
                grants: s.grants_out(n).grants,
            })
            .collect();
        Ok(ret(&list))
    })
});

// A workspace admin becomes the notebook's creator (and so sees a private one).
export!(fn uniffi_nv_core_fn_method_core_take_over_notebook(core: &Core, notebook_id: RustBuffer) -> RustBuffer {
    let (me, id) = (core.online()?, arg_str(notebook_id));
    core.with_service(|s| {
        let ws = s.notes.notebook(&id).map(|n| n.workspace_id.clone()).ok_or_else(|| CoreError::not_found("Notebook"))?;
        s.notes.admin(&ws, &me).map_err(|_| CoreError::not_found("Notebook"))?;
        let nb = s.notes.notebooks.iter_mut().find(|n| n.id == id).unwrap();
        let was = std::mem::replace(&mut nb.created_by, me.clone());
        let name = nb.name.clone();
        let out = s.grants_out(s.notes.notebook(&id).unwrap());
        if was != me {
            s.notify(&was, "notebook_taken_over", &format!("An admin took over your notebook {name}"), "", Some(ws.clone()), Some(me.clone()));
        }
        s.notes.log(&ws, &me, "took over", "notebook", &id, format!("took over notebook {name}"));
        Ok(ret(&out))
    })
});

export!(fn uniffi_nv_core_fn_method_core_export_workspace(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.online()?, arg_str(workspace_id));
    core.with_service(|s| {
        s.notes.admin(&ws, &me)?;
        let n = &s.notes;
        let name = n.workspace(&ws).unwrap().name.clone();
        let nbs: Vec<Notebook> = n.notebooks.iter().filter(|x| x.workspace_id == ws).cloned().collect();
        let secs: Vec<Section> = n.sections.iter().filter(|x| n.ws_of(TrashKind::Section, &x.id) == ws).cloned().collect();
        let doc = |id: &str| crate::pages::page_content(s, id).map(|p| p.doc.clone()).unwrap_or_default();
        let pages: Vec<(Page, PageDoc)> = n.pages.iter().filter(|x| n.ws_of(TrashKind::Page, &x.id) == ws).map(|x| (x.clone(), doc(&x.id))).collect();
        let mut w = Writer(EXPORT_MAGIC.to_vec());
        w.put(&(name.clone(), nbs, secs, pages));
        let file: String = name.chars().map(|c| if c.is_alphanumeric() || c == '-' { c } else { '_' }).collect();
        Ok(ret(&DataExportFile { bytes: w.0, filename: format!("{file}.jalrivio") }))
    })
});

// Makes a new workspace, owned by the caller, from an export (every id new).
export!(fn uniffi_nv_core_fn_method_core_import_workspace(core: &Core, zip: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let data = arg_bytes(zip);
    let bad = || CoreError::invalid("This is not a Jalrivio workspace export");
    if !data.starts_with(EXPORT_MAGIC) {
        return Err(bad());
    }
    let mut r = Reader::new(data[EXPORT_MAGIC.len()..].to_vec());
    let parsed = std::panic::catch_unwind(std::panic::AssertUnwindSafe(|| r.get::<(String, Vec<Notebook>, Vec<Section>, Vec<(Page, PageDoc)>)>()));
    let (name, nbs, secs, pages) = parsed.map_err(|_| bad())?;
    core.with_service(|s| {
        let ws = s.create_workspace(&me, &name)?;
        let mut ids: BTreeMap<String, String> = BTreeMap::new();
        let mut fresh = |s: &mut Service, prefix: &str, old: &str| ids.entry(old.to_string()).or_insert_with(|| s.new_id(prefix)).clone();
        for nb in nbs {
            let id = fresh(s, "nb", &nb.id);
            s.notes.notebooks.push(Notebook { id, workspace_id: ws.clone(), created_by: me.clone(), grants: Vec::new(), ..nb });
        }
        for sec in secs {
            let (id, nb) = (fresh(s, "sec", &sec.id), fresh(s, "nb", &sec.notebook_id));
            let parent = sec.parent_id.as_deref().map(|p| fresh(s, "sec", p));
            s.notes.sections.push(Section { id, notebook_id: nb, parent_id: parent, ..sec });
        }
        for (p, doc) in pages {
            let (id, sec) = (fresh(s, "pg", &p.id), fresh(s, "sec", &p.section_id));
            s.pages.insert(id.clone(), PageData { doc, versions: vec![] });
            s.notes.pages.push(Page { id, section_id: sec, created_by: me.clone(), ..p });
        }
        s.notes.log(&ws, &me, "imported", "workspace", &ws, format!("imported workspace {name}"));
        Ok(ret(&(ws, name)))
    })
});
